/*
 * Switches a humanoid character between animation and ragdoll physics. Awake collects the eleven
 * assigned rigidbodies into ragdollBodyParts and starts in animation mode, where every assigned
 * body is kinematic with its collider off. EnableRagdoll disables the parent animator, makes the
 * bodies dynamic and lets a delegate configure each one. InstantiateCharacter is called on a
 * prefab to create a copy under a parent and bind it to an external Animator and delegate.
 */
using UnityEngine;

public class GameEngineAnimatedCharacter : MonoBehaviour
{
    [SerializeField, HideInInspector] public Transform bonePelvis;

    [SerializeField, HideInInspector] Transform boneLeftHips;
    [SerializeField, HideInInspector] Transform boneLeftKnee;
    [SerializeField, HideInInspector] Transform boneLeftFoot;
    [SerializeField, HideInInspector] Transform boneRightHips;
    [SerializeField, HideInInspector] Transform boneRightKnee;
    [SerializeField, HideInInspector] Transform boneRightFoot;
    [SerializeField, HideInInspector] Transform boneLeftArm;
    [SerializeField, HideInInspector] Transform boneLeftElbow;
    [SerializeField, HideInInspector] Transform boneLeftHand;
    [SerializeField, HideInInspector] Transform boneRightArm;
    [SerializeField, HideInInspector] Transform boneRightElbow;
    [SerializeField, HideInInspector] Transform boneRightHand;
    [SerializeField, HideInInspector] Transform boneMiddleSpine;
    [SerializeField, HideInInspector] Transform boneHead;


    [SerializeField, HideInInspector] float strength;
    [SerializeField, HideInInspector] float totalMass = 75f;

    public Rigidbody bodyPelvis;
    public Rigidbody bodyLeftHips;
    public Rigidbody bodyLeftKnee;
    public Rigidbody bodyRightHips;
    public Rigidbody bodyRightKnee;
    public Rigidbody bodyLeftArm;
    public Rigidbody bodyLeftElbow;
    public Rigidbody bodyRightArm;
    public Rigidbody bodyRightElbow;
    public Rigidbody bodyMiddleSpine;
    public Rigidbody bodyHead;

    public Transform transformLeftHand;
    public Transform transformRightHand;
    public Transform transformLeftFoot;
    public Transform transformRightFoot;

    /// <summary>
    /// Filled in Awake in a fixed order, pelvis first and head last; unassigned slots stay null and
    /// the loops skip them.
    /// </summary>
    [HideInInspector] public Rigidbody[] ragdollBodyParts = null;

    [HideInInspector] public Avatar avatar = null;
    public SkinnedMeshRenderer meshRenderer;
    public Animator parentAnimator;
    [HideInInspector] public bool isRagdoll = false;
    [HideInInspector] public bool isAnimated = false;

    [HideInInspector] public IGameEngineAnimatedCharacter characterDelegate;

    public virtual void Awake()
    {
        isRagdoll = false;
        isAnimated = true;

        ragdollBodyParts = new Rigidbody[11];

        ragdollBodyParts[0] = bodyPelvis;
        ragdollBodyParts[1] = bodyLeftHips;
        ragdollBodyParts[2] = bodyLeftKnee;
        ragdollBodyParts[3] = bodyRightHips;
        ragdollBodyParts[4] = bodyRightKnee;
        ragdollBodyParts[5] = bodyLeftArm;
        ragdollBodyParts[6] = bodyLeftElbow;
        ragdollBodyParts[7] = bodyRightArm;
        ragdollBodyParts[8] = bodyRightElbow;
        ragdollBodyParts[9] = bodyMiddleSpine;
        ragdollBodyParts[10] = bodyHead;
        
        // Awake runs during Instantiate for an active object, before InstantiateCharacter assigns
        // parentAnimator, so this first call only affects the bodies unless an animator was
        // already serialized.
        EnableAnimation();
    }
    public virtual void Start() { }
    public virtual void Update() { }

    public virtual GameEngineAnimatedCharacter InstantiateCharacter(Transform parent, IGameEngineAnimatedCharacter animatedCharacterInterface, Vector3 position, Quaternion rotation, Animator animator)
    {
        GameEngineAnimatedCharacter characterInstance = null;

        if (animator != null)
        {
            // The animator is disabled while its avatar is swapped to this prefab's, then
            // re-enabled and rebound after the copy is parented, so it binds to the new bone
            // hierarchy.
            animator.enabled = false;
            animator.avatar = avatar;
        }

        characterInstance = GameObject.Instantiate(this.gameObject, position, rotation).GetComponent<GameEngineAnimatedCharacter>();
        characterInstance.transform.SetParent(parent.transform);
        characterInstance.transform.SetAsFirstSibling();

        characterInstance.parentAnimator = animator;

        if (animator != null)
        {
            animator.enabled = true;
            animator.Rebind();
        }

        characterInstance.characterDelegate = null;
        if (animatedCharacterInterface != null)
        {
            characterInstance.characterDelegate = animatedCharacterInterface;
        }

        return characterInstance;
    }

    public virtual void EnableAnimation()
    {
        if (parentAnimator != null)
        {
            parentAnimator.enabled = true;
        }

        foreach (Rigidbody body in ragdollBodyParts)
        {
            if (body != null)
            {
                // Velocities are zeroed before the body turns kinematic so no leftover motion
                // carries into a later ragdoll.
                body.velocity = new Vector3(0, 0, 0);
                body.angularVelocity = new Vector3(0, 0, 0);

                body.isKinematic = true;
                // Each assigned body needs a Collider on the same object, or GetComponent returns
                // null and this line throws.
                body.GetComponent<Collider>().enabled = false;
            }
        }

        isRagdoll = false;
        isAnimated = true;
    }
    public virtual void EnableRagdoll()
    {
        isRagdoll = true;
        // Reactivates the pelvis bone object before the bodies are released.
        bonePelvis.gameObject.SetActive(true);

        if (parentAnimator != null)
        {
            // The animator is turned off so it stops writing bone poses over the physics
            // simulation.
            parentAnimator.enabled = false;
        }

        foreach (Rigidbody body in ragdollBodyParts)
        {
            if (body != null)
            {
                body.isKinematic = false;
                body.GetComponent<Collider>().enabled = true;

                if (characterDelegate != null)
                {
                    // The delegate is called once per assigned body, after that body is dynamic
                    // and its collider is on.
                    characterDelegate.EnableRagdollForBody(body, this);
                }
            }
        }
    }
}
