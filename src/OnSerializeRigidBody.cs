/// <summary>
/// Rigidbody serialization choice: linear velocity only, angular velocity only, or all.
/// </summary>
public enum OnSerializeRigidBody
{
    OnlyVelocity,
    OnlyAngularVelocity,
    All
}
