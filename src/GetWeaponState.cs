/*
 * Entry-only state shared with EndWeaponState. It cross-fades to animName over 0.1 and sets
 * isGetWeaponing and canEndWeapon to isDrawn. It has no logic or exit handling of its own, so it
 * leaves only through the machine's transitions.
 */
using FSM;

/// <summary>
/// 拔出武器状态：播放拔刀动画并标记武器已拔出，动画结束时的事件触发getWeaponToIdle
/// </summary>
public class GetWeaponState : StateBase<PlayerState>
{
    protected PlayerSM player;
    protected AnimHandle anim;
    //进入时播放的动画状态，以及是否标记为已拔出武器
    protected string animName = "GetWeapon";
    protected bool isDrawn = true;

    public GetWeaponState(bool needsExitTime, PlayerSM player, AnimHandle anim) : base(needsExitTime)
    {
        this.player = player;
        this.anim = anim;
    }

    public override void OnEnter()
    {
        base.OnEnter();
        anim.CrossFadeAnim(animName, 0.1f);
        player.isGetWeaponing = isDrawn;
        player.canEndWeapon = isDrawn;
    }
}
