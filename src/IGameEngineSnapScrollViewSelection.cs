/// <summary>
/// Lets an object report which index a snap scroll view has selected.
/// </summary>
public interface IGameEngineSnapScrollViewSelection
{
    int GameEngineSnapScrollViewGetSelectedIndex(GameEngineSnapScrollView snapScrollView);
}
