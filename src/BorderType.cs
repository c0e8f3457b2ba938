/// <summary>
/// Four border sides, clockwise from Right (0) to Top (3).
/// </summary>
public enum BorderType
{
    Right,
    Bottom,
    Left,
    Top
}
