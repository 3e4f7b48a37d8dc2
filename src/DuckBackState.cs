/// <summary>
/// Duck-back state, the mirror of RollState: it only releases the state machine once isBacking has
/// been cleared by BackStateAnim when the animation state exits.
/// </summary>
public class DuckBackState : GroundState
{
    public DuckBackState(bool needsExitTime, InputHandle input, PlayerSM player, AnimHandle anim) : base(needsExitTime, input, player, anim)
    {
    }

    public override void OnEnter()
    {
        base.OnEnter();
        anim.CrossFadeAnim("DuckBack", 0.1f);
        player.isBacking = true;
        player.canDuckBack = false;
        player.canRoll = false;
    }

    public override void OnExit()
    {
        base.OnExit();
        player.isBacking = false;
        player.canDuckBack = true;
        player.canRoll = true;
    }

    public override void OnLogic()
    {
        base.OnLogic();
        player.RootMove();
        if (!player.isBacking)
            player.playerSM.StateCanExit();
    }
}
