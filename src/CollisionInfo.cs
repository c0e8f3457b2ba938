/// <summary>
/// Sent with the OnChildCollision and OnChildTrigger messages of ragdoll parts. The receivers
/// only pass it on.
/// </summary>
public class CollisionInfo
{
}
