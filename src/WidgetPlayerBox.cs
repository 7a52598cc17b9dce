/*
 * A WidgetContainer for one player seat. It holds the game scene, the seat and table positions,
 * the pairs flag, the layer order and the latest UserVariables. Init clears the timer and installs
 * an empty UserVariables(0). While the countdown is active, each OnUpdate runs the container's
 * input handling first and then UpdateTime, which does nothing here.
 */
using System;
using UnityEngine;
using TaldaRio;

public class WidgetPlayerBox : WidgetContainer
{
    public GameScene gameScene;
    public int PlayerPosition;
    public int TablePosition;
    private bool timerActive;
    public bool PairsGame;
    public int OrderInLayer;
    public UserVariables UserVars { get; private set; }

    public virtual void Init(GameScene currentGameScene)
    {
        gameScene = currentGameScene;
        timerActive = false;
        UserVars = new UserVariables(0);
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        if (timerActive)
        {
            UpdateTime();
        }
    }

    protected virtual void UpdateTime()
    {

    }

    /// <summary>
    /// The cast truncates, so 65999 ms also gives 65.
    /// </summary>
    protected int GetRemainingTurnTime()
    {
        // The whole seconds of the span are returned, e.g. 65000 ms gives 65; -1 means no scene.
        return gameScene != null ? (int)TimeSpan.FromMilliseconds(gameScene.turnTimeProgressLeft).TotalSeconds : -1;
    }

    public virtual void UpdateUserVariables(UserVariables userVariables, bool pairs, int order = -1)
    {
        UserVars = userVariables;
        PairsGame = pairs;
        OrderInLayer = order;
    }

    /// <summary>
    /// TablePosition 2 looks up "PlayerBox2Vp"; when no such transform exists the box stays where
    /// it is.
    /// </summary>
    public virtual void SetBoxTablePosition()
    {
        Transform targetTr = GetTransform("PlayerBox" + TablePosition + "Vp");
        if(targetTr){
            transform.position =  targetTr.position;
        }
    }
    /// <summary>
    /// These only set the flag that gates UpdateTime in OnUpdate.
    /// </summary>
    public virtual void StartCountdown(bool showLabel = true) { timerActive = true; }
    public virtual void StopCountdown(bool init = false){ timerActive = false; }

    public override string ToString()
    {
        return string.Format("PlayerPosition: {0}, TablePosition: {1}, TimerActive: {2}, UserVars:\n\t {3}", PlayerPosition, TablePosition, timerActive, UserVars);
    }

    /// <summary>
    /// This function is called when leaving a round game, clearing out any remaining widgets from the previous round
    /// </summary>
    public virtual void ClearGameState()
    {
        
    }
}
