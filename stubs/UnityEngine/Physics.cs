// Stand-in for the Unity engine: rigid bodies and 2D joints (state only; they are not simulated).
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool isKinematic;
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float drag;
		public float gravityScale = 1f;
	}

	public class Joint2D : Behaviour
	{
	}

	public class AnchoredJoint2D : Joint2D
	{
	}

	public class HingeJoint2D : AnchoredJoint2D
	{
	}
}
