/// <summary>
/// 玩家状态，Null用作任意状态转换的起点
/// </summary>
public enum PlayerState
{
    /// <summary>
    /// Declaration order sets the int values: Null is 0 and EndWeapon is 9.
    /// </summary>
    Null,
    Idle,
    Fall,
    Walk,
    Run,
    Roll,
    DuckBack,
    Attack,
    GetWeapon,
    EndWeapon,
}
