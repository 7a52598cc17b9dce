/*
 * A larger player box that, after base Init, finds its name, level, achievements and coins labels
 * and its avatar by child name. It fills them in on every UserVariables update. Init must run
 * first, since the update writes the name and level labels without checks.
 */
using TaldaRio.Extensions;
using UnityEngine;

public class WidgetBigPlayerBox : WidgetTimerPlayerBox
{
    //Personal Board
    protected tk2dTextMesh labelName;
    protected tk2dTextMesh labelLevel;
    protected tk2dTextMesh labelAchievements;
    protected tk2dTextMesh labelCoins;
    protected Avatar avatar;
    protected tk2dSprite defaultAvatar;

    public override void Init(TaldaRio.GameScene currentGameScene)
    {
        base.Init(currentGameScene);
        InitComponents();
    }

    void InitComponents()
    {
        labelName = GetChildLabel("LabelName");
        labelLevel = GetChildLabel("LabelLevel");
        labelAchievements = GetChildLabel("LabelAchievements");
        labelCoins = GetChildLabel("LabelCoins");
        avatar = GetChildAvatar("SpriteBox");

        // Falls back to GetAvatar when no child avatar named SpriteBox is found.
        if (avatar == null)
            avatar = GetAvatar("SpriteBox");

        // Tries the second child name only when the first yields null.
        defaultAvatar = GetChildSprite("DefaultAvatar") ?? GetChildSprite("Avatar_default");
    }

    public override void UpdateUserVariables(UserVariables userVariables, bool pairs, int order = -1)
    {
        base.UpdateUserVariables(userVariables, pairs, order);
        labelName.text = gameClient.GetNickname(userVariables.PlayerId);
        labelLevel.text = userVariables.Level.ToStringLocale();
        // The achievements and coins labels are optional and filled only when present.
        if (labelAchievements)
        {
            labelAchievements.text = userVariables.AchievementsWon.ToStringLocale();
        }

        if (labelCoins)
        {
            labelCoins.text = userVariables.Coins.ToStringLocale();
        }

        if (avatar != null)
        {
            // The image is sized from the default avatar's scale times 0.89 and placed at its
            // local position. A scale of (1, 1) gives 0.89 by 0.89. Without a default avatar,
            // fixed values are used.
            if (defaultAvatar != null)
                avatar.InitImage(userVariables.TalsavikId, (defaultAvatar.scale.x * 0.89f), (defaultAvatar.scale.y * 0.89f), 0, defaultAvatar.transform.localPosition);
            else
            {
                avatar.InitImage(userVariables.TalsavikId, 0.72f, 1, 0, new Vector3(2, 5, 0));
            }
        }
    }
}
