using FSM;

/// <summary>
/// 拔出武器状态：播放拔刀动画，动画结束时的事件触发getWeaponToIdle
/// </summary>
public class GetWeaponState : StateBase<PlayerState>
{
    private PlayerSM player;
    private AnimHandle anim;

    public GetWeaponState(bool needsExitTime, PlayerSM player, AnimHandle anim) : base(needsExitTime)
    {
        this.player = player;
        this.anim = anim;
    }

    public override void OnEnter()
    {
        base.OnEnter();
        anim.CrossFadeAnim("GetWeapon", 0.1f);
        player.isGetWeaponing = true;
        player.canEndWeapon = true;
    }
}
