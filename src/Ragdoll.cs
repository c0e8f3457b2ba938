/*
 * Keeps a 3D character posed from a 2D physics rider until the 3D character takes over with its
 * own ragdoll. Start spawns the character under AnimatedCharacterParent, finds its leg and head
 * bones by name and records the starting angles of the 2D thigh and head bodies. On each physics
 * step, FixedUpdate turns the change in those angles since the last step into rotations of the
 * matching 3D bones. Update keeps the child sprites hidden. EnableRagdoll ends that sync, detaches
 * the character and hands each 2D body's velocity to its 3D counterpart, and collision and trigger
 * callbacks are passed up to the parent object by message.
 */
using UnityEngine;

/// <summary>
/// Drives the rider's 2D physics ragdoll and mirrors its thigh and head rotations onto a 3D
/// animated character made from prefabAnimatedCharacter under AnimatedCharacterParent.
/// </summary>
public class Ragdoll : MonoBehaviour {

	public bool isOpponent;
	public GameObject AnimatedCharacterParent;

	public GameObject goHead;	
	public GameObject goChest;	
	public GameObject goUpperArmRight;
	public GameObject goLowerArmRight;
	public GameObject goHandRight;	
	public GameObject goRopeAnchorRight;
	public GameObject goStomach;
	public GameObject goPelvis;
	public GameObject goThighRight;
	public GameObject goCalfRight;
	public GameObject goFootRight;
	public GameObject goUpperArmLeft;
	public GameObject goHandLeft;
	public GameObject goRopeAnchorLeft;
	public GameObject goLowerArmLeft;	
	public GameObject goFootLeft;
	public GameObject goThighLeft;
	public GameObject goCalfLeft;

	/// <summary>
	/// ApplyLinearDrag and ApplyGravityScale change the bodies in this array, which is set
	/// separately from the single rb fields below that EnableRagdoll reads.
	/// </summary>
	public Rigidbody2D[] rigidBodies;

	public Rigidbody2D rbHead;
	public Rigidbody2D rbChest;
	public Rigidbody2D rbUpperArmRight;
	public Rigidbody2D rbLowerArmRight;
	public Rigidbody2D rbHandRight;
	public Rigidbody2D rbRopeAnchorRight;
	public Rigidbody2D rbStomach;
	public Rigidbody2D rbPelvis;
	public Rigidbody2D rbThighRight;
	public Rigidbody2D rbCalfRight;
	public Rigidbody2D rbFootRight;
	public Rigidbody2D rbUpperArmLeft;
	public Rigidbody2D rbHandLeft;
	public Rigidbody2D rbRopeAnchorLeft;
	public Rigidbody2D rbLowerArmLeft;	
	public Rigidbody2D rbFootLeft;
	public Rigidbody2D rbThighLeft;
	public Rigidbody2D rbCalfLeft;

	public SpriteRenderer srHead;
	public SpriteRenderer srChest;	
	public SpriteRenderer srUpperArmRight;
	public SpriteRenderer srLowerArmRight;
	public SpriteRenderer srHandRight;
	public SpriteRenderer srStomach;
	public SpriteRenderer srPelvis;
	public SpriteRenderer srThighRight;
	public SpriteRenderer srCalfRight;
	public SpriteRenderer srFootRight;
	public SpriteRenderer srUpperArmLeft;
	public SpriteRenderer srHandLeft;	
	public SpriteRenderer srLowerArmLeft;	
	public SpriteRenderer srFootLeft;
	public SpriteRenderer srThighLeft;
	public SpriteRenderer srCalfLeft;

	public HingeJoint2D[] armJoints;

	public GameEngineAnimatedCharacter prefabAnimatedCharacter;
	public GameEngineAnimatedCharacter animatedCharacter;

	public PhysicMaterial physicMaterial;

	private Quaternion quLeftUpLeg;
	private Quaternion quRightUpLeg;
	private Quaternion quHead;

	/// <summary>
	/// Bones of the spawned character, found by name in Start; FixedUpdate rotates the upper legs
	/// and the head.
	/// </summary>
	private Transform acRightUpLeg;
	private Transform acRightLeg;	

	private Transform acHead;

	private Transform acLeftUpLeg;
	private Transform acLeftLeg;	

	/// <summary>
	/// Z angles of the 2D thighs (world space) and head (local space) as of the last physics step;
	/// FixedUpdate rotates the 3D bones by the change from these values and then overwrites them.
	/// </summary>
	private float rotationZThighRight;
	private float rotationZThighLeft;
	private float rotationZHead;

	/// <summary>
	/// EnableRagdoll clears this so FixedUpdate stops turning bones that the 3D physics now moves.
	/// </summary>
	public bool syncRotations = true;

	/// <summary>
	/// Checks the direct children with Transform.Find first, then searches each child's subtree
	/// depth-first, returning the first match or null when no transform has that name.
	/// </summary>
	public Transform FindDeepChild (Transform aParent, string aName)
	{
		Transform result = aParent.Find(aName);
		if (result != null)
			return result;

		foreach(Transform child in aParent)
		{
			result = FindDeepChild(child, aName);
			if (result != null)
				return result;
		}
		return null;
	}

	void Start () {

		GameEngineAnimatedCharacter prefab = prefabAnimatedCharacter;		
		// Scale is set on the referenced prefab object before Instantiate copies it, so the new
		// character is built at ten times unit scale.
		prefab.transform.localScale = new Vector3 (10f, 10f, 10f);
		// Spawns the character as a child of AnimatedCharacterParent, offset from that parent's
		// world position and turned 90 degrees about Y.
		GameObject goCharacter = Instantiate(prefab.gameObject, AnimatedCharacterParent.transform.position + new Vector3(5.7f / 1000f, -777f / 1000f, 0f), Quaternion.Euler (0f, 90f, 0f), AnimatedCharacterParent.transform);
		animatedCharacter = goCharacter.GetComponent<GameEngineAnimatedCharacter> ();

		// If RightUpLeg, LeftUpLeg or Head is missing from the hierarchy, the search returns null
		// and reading that bone's rotation below throws.
		acRightUpLeg = FindDeepChild (animatedCharacter.gameObject.transform, "RightUpLeg");		
		acRightLeg = FindDeepChild (animatedCharacter.gameObject.transform, "RightLeg");

		acLeftUpLeg = FindDeepChild (animatedCharacter.gameObject.transform, "LeftUpLeg");
		acLeftLeg = FindDeepChild (animatedCharacter.gameObject.transform, "LeftLeg");

		acHead = FindDeepChild (animatedCharacter.gameObject.transform, "Head");

		quLeftUpLeg = acLeftUpLeg.rotation;
		quRightUpLeg = acRightUpLeg.rotation;

		quHead = acHead.rotation;

		// Baselines for the first FixedUpdate delta: the thigh angles are in world space and the
		// head angle is relative to its parent.
		rotationZThighRight = goThighRight.transform.rotation.eulerAngles.z;		
		rotationZThighLeft = goThighLeft.transform.rotation.eulerAngles.z;

		rotationZHead = goHead.transform.localRotation.eulerAngles.z;

		DisableShadows ();
	}

	/// <summary>
	/// Turns off shadow casting and shadow receiving on the mesh and skinned mesh renderers of this
	/// object and its active descendants.
	/// </summary>
	void DisableShadows() {

		MeshRenderer[] meshRenderers = gameObject.GetComponentsInChildren<MeshRenderer> ();

		foreach (MeshRenderer mr in meshRenderers) {
			mr.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
			mr.receiveShadows = false;
		}

		SkinnedMeshRenderer[] smeshRenderers = gameObject.GetComponentsInChildren<SkinnedMeshRenderer> ();

		foreach (SkinnedMeshRenderer smr in smeshRenderers) {
			smr.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
			smr.receiveShadows = false;
		}

	}

	void Update()
	{
		// Runs every frame, so a sprite turned on elsewhere is hidden again on the next frame.
		Show2D (false);
	}

	public void Show2D(bool show)
	{
		foreach (SpriteRenderer sr in transform.GetComponentsInChildren<SpriteRenderer>())
			sr.enabled = show;				
	}

	void FixedUpdate()
	{
		if (animatedCharacter != null && syncRotations) {

			// sync leg rotations
			float rotationZThighRightNow = goThighRight.transform.rotation.eulerAngles.z;
			// eulerAngles.z lies in [0, 360), so crossing zero gives a jump: 359 to 1 is -358
			// degrees, but rotating by -358 lands where a +2 turn would.
			float delta = rotationZThighRightNow - rotationZThighRight;
			// Rotate turns about the bone's local X axis, so the 2D swing about Z becomes a swing
			// about X of the 3D leg.
			acRightUpLeg.Rotate (delta, 0, 0);
			rotationZThighRight = rotationZThighRightNow;

			float rotationZThighLeftNow = goThighLeft.transform.rotation.eulerAngles.z;
			delta = rotationZThighLeftNow - rotationZThighLeft;
			acLeftUpLeg.Rotate (delta, 0, 0);
			rotationZThighLeft = rotationZThighLeftNow;

			// sync head rotations
			float rotationZHeadNow = goHead.transform.localRotation.eulerAngles.z;
			delta = rotationZHeadNow - rotationZHead;
			// The head uses its local angle, so only its turn relative to its parent body counts,
			// and the delta is applied with the opposite sign from the legs.
			acHead.Rotate (-delta, 0, 0);
			rotationZHead = rotationZHeadNow;
		}
	}

	void OnChildCollision(CollisionInfo info)
	{
		// Sends RagdollCollided to this object's parent. DontRequireReceiver means no error when
		// nothing there handles it, but a parent transform must exist.
		transform.gameObject.transform.parent.SendMessage("RagdollCollided", info, SendMessageOptions.DontRequireReceiver);
	}

	void OnChildTrigger(CollisionInfo info)
	{
		transform.gameObject.transform.parent.SendMessage("RagdollTriggered", info, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Sets the same drag on each body in rigidBodies; bodies not in that array keep their drag.
	/// </summary>
	public void ApplyLinearDrag(float drag)
	{
		foreach (Rigidbody2D rigidBody in rigidBodies)
			rigidBody.drag = drag;
	}

	public void ApplyGravityScale(float gravityScale)
	{
		foreach (Rigidbody2D rigidBody in rigidBodies)
			rigidBody.gravityScale = gravityScale;
	}

	/// <summary>
	/// Requires Start to have run, since animatedCharacter and its body parts are used without null
	/// checks.
	/// </summary>
	public void EnableRagdoll(float speedFactor)
	{
		// Detaching keeps the character's world pose but stops it following the rider's hierarchy
		// once its own physics runs.
		animatedCharacter.gameObject.transform.SetParent (null);
		animatedCharacter.EnableRagdoll ();

		syncRotations = false;

		// set physical material to all bones
		foreach (Rigidbody rb in animatedCharacter.ragdollBodyParts) {
			Collider col = rb.GetComponent<Collider>();
			if (col != null)
				col.material = physicMaterial;
		}

		// set initial velocities, but also apply speedFactor
		animatedCharacter.bodyHead.velocity = rbHead.velocity * speedFactor;
		animatedCharacter.bodyMiddleSpine.velocity = rbChest.velocity * speedFactor;
		animatedCharacter.bodyRightArm.velocity = rbUpperArmRight.velocity * speedFactor;
		animatedCharacter.bodyRightElbow.velocity = rbLowerArmRight.velocity * speedFactor;
		animatedCharacter.bodyPelvis.velocity = rbPelvis.velocity * speedFactor;
		animatedCharacter.bodyLeftHips.velocity = rbThighLeft.velocity * speedFactor;
		animatedCharacter.bodyLeftKnee.velocity = rbCalfLeft.velocity * speedFactor;
		animatedCharacter.bodyLeftArm.velocity = rbUpperArmLeft.velocity * speedFactor;
		animatedCharacter.bodyLeftElbow.velocity = rbLowerArmLeft.velocity * speedFactor;
		animatedCharacter.bodyRightHips.velocity = rbThighRight.velocity * speedFactor;
		animatedCharacter.bodyRightKnee.velocity = rbCalfRight.velocity * speedFactor;
	}

	public bool IsRagDoll()
	{		
		// False before Start has spawned the character.
		return animatedCharacter != null && animatedCharacter.isRagdoll;
	}
}
