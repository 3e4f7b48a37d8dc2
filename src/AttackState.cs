/*
 * Needs exit time in name only: as soon as the machine asks it to leave, it calls StateCanExit so
 * the pending transition runs at once.
 */
using FSM;

/// <summary>
/// 攻击状态：需要退出时间，收到退出请求时即可退出
/// </summary>
public class AttackState : StateBase<PlayerState>
{
    private PlayerSM player;

    public AttackState(bool needsExitTime, PlayerSM player) : base(needsExitTime)
    {
        this.player = player;
    }

    public override void OnExitRequest()
    {
        base.OnExitRequest();
        player.playerSM.StateCanExit();
    }
}
