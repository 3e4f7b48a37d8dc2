/// <summary>
/// 奔跑状态：与行走相同，按输入移动玩家
/// </summary>
public class RunState : WalkState
{
    /// <summary>
    /// Differs from WalkState only by the speed passed in; the movement logic is inherited.
    /// </summary>
    public RunState(bool needsExitTime, InputHandle input, PlayerSM player, AnimHandle anim, float speed) : base(needsExitTime, input, player, anim, speed)
    {
    }
}
