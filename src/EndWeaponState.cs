using FSM;

/// <summary>
/// 收起武器状态：播放收刀动画，动画结束时的事件触发endWeaponToIdle
/// </summary>
public class EndWeaponState : StateBase<PlayerState>
{
    private PlayerSM player;
    private AnimHandle anim;

    public EndWeaponState(bool needsExitTime, PlayerSM player, AnimHandle anim) : base(needsExitTime)
    {
        this.player = player;
        this.anim = anim;
    }

    public override void OnEnter()
    {
        base.OnEnter();
        anim.CrossFadeAnim("EndWeapon", 0.1f);
        player.isGetWeaponing = false;
        player.canEndWeapon = false;
    }
}
