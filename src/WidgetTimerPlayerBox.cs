using TaldaRio;
using TaldaRio.Extensions;

/// <summary>
/// Player box with a turn timer label and the game client that knows the players' nicknames.
/// </summary>
public class WidgetTimerPlayerBox : WidgetPlayerBox
{
    protected GameClient gameClient;
    protected tk2dTextMesh labelTimer;

    public override void Init(GameScene currentGameScene)
    {
        base.Init(currentGameScene);
        gameClient = GameClient.Instance;
        labelTimer = GetChildLabel("LabelTimer");
        StopCountdown(true);
    }

    protected override void UpdateTime()
    {
        labelTimer.Map(label => label.text = GetRemainingTurnTime().ToString());
    }

    public override void StartCountdown(bool showLabel = true)
    {
        base.StartCountdown(showLabel);
        labelTimer.Map(label => label.SetActive(showLabel));
        UpdateTime();
    }

    /// <summary>
    /// Stops the timer; the label keeps the last time shown, or is hidden when init is set.
    /// </summary>
    public override void StopCountdown(bool init = false)
    {
        base.StopCountdown(init);
        if (init)
        {
            labelTimer.Map(label => label.SetActive(false));
        }
    }
}
