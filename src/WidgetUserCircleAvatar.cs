using TaldaRio;

/// <summary>
/// A user's picture in a circle, downloaded from avatars/{id} on the game host.
/// </summary>
public class WidgetUserCircleAvatar : Widget
{
    public void Init(long talsavikId)
    {
        Avatar.LoadPicture(gameObject, talsavikId);
    }
}
