/// <summary>
/// 待机状态：移动速度渐变到0
/// </summary>
public class IdleState : GroundState
{
    public IdleState(bool needsExitTime, InputHandle input, PlayerSM player, AnimHandle anim) : base(needsExitTime, input, player, anim)
    {
    }

    /// <summary>
    /// Every tick asks for speed 0 with the flag set to true, so the animation speed eases down
    /// rather than jumping.
    /// </summary>
    public override void OnLogic()
    {
        base.OnLogic();
        anim.SetSpeed(0, true);
    }
}
