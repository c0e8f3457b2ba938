// Stand-in for the Unity engine: MonoBehaviour, the base of the game's scripts, with delayed method calls.
namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		// Calls the named method after time seconds of game time.
		public void Invoke(string methodName, float time)
		{
			EngineLoop.AddInvoke(this, methodName, time, -1f);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			EngineLoop.AddInvoke(this, methodName, time, repeatRate);
		}

		public void CancelInvoke()
		{
			EngineLoop.CancelInvokes(this, null);
		}

		public void CancelInvoke(string methodName)
		{
			EngineLoop.CancelInvokes(this, methodName);
		}
	}
}
