/// <summary>
/// Four swipe directions, from Up (0) to Right (3).
/// </summary>
public enum SwipeDirection
{
    Up,
    Down,
    Left,
    Right
}
