/// <summary>
/// 下落状态：进入时播放下落动画，退出时取消
/// </summary>
public class FallState : GroundState
{
    /// <summary>
    /// The parameter order is player, input, while GroundState takes input, player; the base call
    /// puts them back in its order.
    /// </summary>
    public FallState(bool needsExitTime, PlayerSM player, InputHandle input, AnimHandle anim) : base(needsExitTime, input, player, anim)
    {
    }

    public override void OnEnter()
    {
        base.OnEnter();
        anim.SetFall();
    }

    /// <summary>
    /// Clears the fall flag set in OnEnter on every exit, whichever transition leaves this state.
    /// </summary>
    public override void OnExit()
    {
        base.OnExit();
        anim.ResetFall();
    }
}
