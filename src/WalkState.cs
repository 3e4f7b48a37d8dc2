/// <summary>
/// 行走状态：按输入移动玩家
/// </summary>
public class WalkState : GroundState
{
    protected float speed;

    public WalkState(bool needsExitTime, InputHandle input, PlayerSM player, AnimHandle anim, float speed) : base(needsExitTime, input, player, anim)
    {
        this.speed = speed;
    }

    /// <summary>
    /// Every tick moves the player by the current move input at the speed fixed at construction,
    /// which RunState supplies with its own value.
    /// </summary>
    public override void OnLogic()
    {
        base.OnLogic();
        player.Move(input.moveInput, speed);
    }
}
