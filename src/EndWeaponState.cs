/// <summary>
/// 收起武器状态：播放收刀动画并清除拔出标记，动画结束时的事件触发endWeaponToIdle
/// </summary>
public class EndWeaponState : GetWeaponState
{
    /// <summary>
    /// Reuses GetWeaponState's entry with the EndWeapon animation and isDrawn false, which clears
    /// isGetWeaponing and canEndWeapon.
    /// </summary>
    public EndWeaponState(bool needsExitTime, PlayerSM player, AnimHandle anim) : base(needsExitTime, player, anim)
    {
        animName = "EndWeapon";
        isDrawn = false;
    }
}
