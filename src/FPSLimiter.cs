using UnityEngine;

public class FPSLimiter : MonoBehaviour {
	
	public string machineName;
	public int desiredFPS;
	public bool physicsAutoSimOff;
	// Use this for initialization
	void Start ()
	{
		// Outside debug builds, this component removes itself on Start.
		if(GameEngineSingleton<GameProfile>.Instance.isDebugBuild == false)
		{
			Destroy(this);
			return;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
