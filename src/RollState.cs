/*
 * Ground state for a roll: entering plays the Roll animation with a 0.1 second cross-fade and
 * blocks further rolls and duck-backs, each logic tick moves the player by root motion, and the
 * state allows exit once player.isRolling turns false, with OnExit restoring the flags.
 */
using UnityEngine;

public class RollState : GroundState
{
    public RollState(bool needsExitTime,InputHandle input,PlayerSM player, AnimHandle anim) : base(needsExitTime, input,player, anim)
    {
    }

    public override void Init()
    {
        base.Init();
    }

    public override void OnEnter()
    {
        base.OnEnter();
        anim.CrossFadeAnim("Roll", 0.1f);
        player.isRolling = true;
        player.canDuckBack = false;
        player.canRoll = false;
    }

    public override void OnExit()
    {
        base.OnExit();
        player.isRolling = false;
        player.canDuckBack = true;
        player.canRoll = true;
    }

    public override void OnExitRequest()
    {
        base.OnExitRequest();
    }

    public override void OnLogic()
    {
        base.OnLogic();
        player.RootMove();
        if (!player.isRolling)
            player.playerSM.StateCanExit();
    }
}
