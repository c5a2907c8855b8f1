/// <summary>
/// INNOCENT is 0, so an unset PlayerType field holds INNOCENT.
/// </summary>
public enum PlayerType //Role of a player in the round
{
    INNOCENT,
    KILLER
}
