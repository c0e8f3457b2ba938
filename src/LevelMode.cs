/// <summary>
/// Level play scope: Universal, SinglePlayer or MultiPlayer, valued 0 to 2.
/// </summary>
public enum LevelMode
{
    Universal,
    SinglePlayer,
    MultiPlayer
}
