/// <summary>
/// Four block movement kinds, valued 0 (Vertical) to 3 (Jump).
/// </summary>
public enum BlockMoveDirection
{
    Vertical,
    Horizontal,
    Circle,
    Jump
}
