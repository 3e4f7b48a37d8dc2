/*
 * Base for the movement states. It holds the input, player and animation handles and adds no
 * behaviour to the StateBase hooks.
 */
using FSM;

/// <summary>
/// 玩家状态基类（地面状态与下落状态）：保存输入、玩家和动画的引用
/// </summary>
public class GroundState : StateBase<PlayerState>
{
    protected InputHandle input;
    protected PlayerSM player;
    protected AnimHandle anim;

    public GroundState(bool needsExitTime, InputHandle input, PlayerSM player, AnimHandle anim) : base(needsExitTime)
    {
        this.input = input;
        this.player = player;
        this.anim = anim;
    }
}
