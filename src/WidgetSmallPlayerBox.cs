/*
 * A compact player box. Init finds the points label, the avatar, an optional circle avatar, a team
 * icon and a pot sprite, and hides the icon and the pot. Each UserVariables update redraws the
 * avatars and shows the team icon for pairs games. UpdatePoints and UpdatePot change the points
 * text and the pot's visibility.
 */
using UnityEngine;
using TaldaRio;
using TaldaRio.Extensions;

public class WidgetSmallPlayerBox : WidgetTimerPlayerBox{
    protected Avatar avatar;
	protected WidgetUserCircleAvatar circleAvatar;
    protected tk2dSprite teamIcon;
    protected tk2dTextMesh labelPoints;
    protected tk2dSprite spritePot;

    public override void Init(GameScene currentGameScene)
    {
        base.Init(currentGameScene);
        InitComponents();
    }

    void InitComponents()
    {
        labelPoints = GetChildLabel("LabelNumPoints");
        avatar = GetChildAvatar("Avatar");
		circleAvatar = GetChildWidget<WidgetUserCircleAvatar>("WidgetUserCircleAvatar");
        teamIcon = GetChildSprite("TeamIcon");
        teamIcon.SetActive(false);

        spritePot = GetChildSprite("SpritePot");
        spritePot.Map(sprite => sprite.SetActive(false));
    }

    public override void UpdateUserVariables(UserVariables userVariables, bool pairs, int order = -1)
    {
        base.UpdateUserVariables(userVariables, pairs, order);

        // Runs after the base call, so InitAvatar sees the OrderInLayer just set from the order
        // argument.
        InitAvatar(userVariables.TalsavikId);

        if(circleAvatar != null)
	        circleAvatar.Init(userVariables.TalsavikId);

        // The icon is only switched on here; a non-pairs update leaves it in its current state.
        if (pairs && teamIcon != null)
        {
            teamIcon.SetActive(true);
        }
    }

    protected virtual void InitAvatar(long talsavikId){
        // The sorting layer is taken from the avatar's own renderer, and the order from
        // OrderInLayer.
        avatar.InitImage(talsavikId, 0.35f, 1, 0, Vector3.zero, avatar.GetComponent<Renderer>().sortingLayerName, OrderInLayer);
    }

    public void UpdatePoints(int points, int totalPoints)
    {
        // 3 points of 10 shows "3/10"; with a total of 0 only "3" is shown.
        labelPoints.text = points + (totalPoints == 0 ? string.Empty : "/" + totalPoints);
    }

    public void UpdatePot(bool hasPot)
    {
        spritePot.gameObject.SetActive(hasPot);
    }

    /// <summary>
    /// This function is called when leaving a round game, clearing out any remaining widgets from the previous round
    /// </summary>
    public override void ClearGameState()
    {
        base.ClearGameState();
        // Resets the label to "0" in a rounds game and to empty text otherwise.
        if (labelPoints != null) labelPoints.text = GameClient.Instance != null && GameClient.Instance.IsRoundsGame() ? "0" : string.Empty;
    }
}
