/*
 * Runs the end-of-game routine for a player. ActionState detaches the ring and walks each player
 * to a spot near the centre circle chosen by position: x = 0 for the user team, x = ±5 for the
 * other team. When the player has arrived, the idle callback faces them along the x axis by the
 * user team's goal side. It then plays a win or loss animation for their position and calls
 * AllOff.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class AIStateReult : AIState
{
    public AIStateReult()
        : base()
    {
    }

    public override bool Check_CanUserInputAction(UIEventEnum_Action action)
    {
        return false;
    }

    public override void Callback_PlayRunAnimation()
    {
        this.player.animationControl.CrossFade_StateName(StateDictionary.PlayerAnimationState.Run, 0.1f, true);
    }

    public override void Callback_PlayIdleAnimation()
    {
        // The idle callback can fire on the way, so the finale runs only once the player is within
        // 1.5 units of the destination and nearly stopped.
        if (this.player.movingControl.distanceFromDestination <= 1.50f && this.player.speed <= 0.1f)
        {
            this.player.movingControl.AllClear();
            // Facing follows the user team's goal side: +x when it is SOUTH_TEAM, −x otherwise.
            if (this.player.inPlay.curUserTeamGoal == StateDictionary.TeamID.SOUTH_TEAM)
            {
                this.player.transform.forward = new Vector3(1.0f, 0.0f, 0.0f);
            }
            else
            {
                this.player.transform.forward = new Vector3(-1.0f, 0.0f, 0.0f);
            }
            
            if (this.player.team.isWin)
                this.PlayAnimation_Win();
            else
                this.PlayAnimation_Lose();
            this.player.AllOff();
        }
    }

    public override void InitState()
    {
        this.stateEnum = StateDictionary.AIState.AISTATE_RESULT;
    }

    public override bool CheckCondition()
    {
        return false;
    }

    public override void StopState()
    {

    }

    public override void ActionState()
    {
        this.player.animationControl.Detach_Ring();
        this.player.movingControl.AllClear();

        if (this.player.team.isUserTeam)
        {
            this.MoveCenterCircle_User();
        }
        else
        {
            this.MoveCenterCircle_AI();
        }
    }

    private void MoveCenterCircle_User()
    {
        Vector3 destination = Vector3.zero;
        // Despite its name, this local holds the position enum; an unmatched position leaves the
        // destination at the origin.
        StateDictionary.PlayerPosition player = this.player.playerPosition;

        if (player == StateDictionary.PlayerPosition.CENTER)
        {
            destination = new Vector3(0.0f, 0.0f, 2.0f);
        }
        else if (player == StateDictionary.PlayerPosition.FORWARD)
        {
            destination = new Vector3(0.0f, 0.0f, -2.0f);
        }
        else if (player == StateDictionary.PlayerPosition.GUARD)
        {
            destination = new Vector3(0.0f, 0.0f, 0.0f);
        }

        this.player.movingControl.MoveTo(destination);
    }

    private void MoveCenterCircle_AI()
    {
        Vector3 destination = Vector3.zero;
        StateDictionary.PlayerPosition player = this.player.playerPosition;

        if (player == StateDictionary.PlayerPosition.CENTER)
        {
            destination = new Vector3(5.0f, 0.0f, 2.0f);
        }
        else if (player == StateDictionary.PlayerPosition.FORWARD)
        {
            destination = new Vector3(5.0f, 0.0f, -2.0f);
        }
        else if (player == StateDictionary.PlayerPosition.GUARD)
        {
            destination = new Vector3(5.0f, 0.0f, 0.0f);
        }

        // Mirrors the spot to the other side; for example, a centre at (5, 0, 2) goes to (−5, 0,
        // 2) when the user's goal is NORTH_TEAM.
        if (this.player.inPlay.curUserTeamGoal == StateDictionary.TeamID.NORTH_TEAM)
            destination.x *= -1.0f;

        this.player.movingControl.MoveTo(destination);
    }

    private void PlayAnimation_Win()
    {
        // Stays None if the position matches none of the three cases below.
        StateDictionary.PlayerAnimationState state = StateDictionary.PlayerAnimationState.None;
        if (this.player.playerPosition == StateDictionary.PlayerPosition.CENTER)
        {
            state = StateDictionary.PlayerAnimationState.ReultWin_Center;
        }
        else if (this.player.playerPosition == StateDictionary.PlayerPosition.FORWARD)
        {
            state = StateDictionary.PlayerAnimationState.ReultWin_Forward;
        }
        else if (this.player.playerPosition == StateDictionary.PlayerPosition.GUARD)
        {
            state = StateDictionary.PlayerAnimationState.ReultWin_Guard;
        }

        this.player.animationControl.CrossFade_StateName(state, 0.1f, true);

        // After the clip starts, the player turns 180° from the facing set in the idle callback.
        this.player.transform.Rotate(0.0f, 180.0f, 0.0f);
    }

    private void PlayAnimation_Lose()
    {
        StateDictionary.PlayerAnimationState state = StateDictionary.PlayerAnimationState.None;
        if (this.player.playerPosition == StateDictionary.PlayerPosition.CENTER)
        {
            state = StateDictionary.PlayerAnimationState.ReultLost_Center;
        }
        else if (this.player.playerPosition == StateDictionary.PlayerPosition.FORWARD)
        {
            state = StateDictionary.PlayerAnimationState.ReultLost_Forward;
        }
        else if (this.player.playerPosition == StateDictionary.PlayerPosition.GUARD)
        {
            state = StateDictionary.PlayerAnimationState.ReultLost_Guard;
        }

        this.player.animationControl.CrossFade_StateName(state, 0.1f, true);

        // Same half turn as in the win case.
        this.player.transform.Rotate(0.0f, 180.0f, 0.0f);
    }
}
