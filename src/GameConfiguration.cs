/// <summary>
/// Serializable holder for game configuration with one boolean field.
/// </summary>
[System.Serializable()]
public class GameConfiguration 
{
    public bool dummy;
}
