namespace TaldaRio.UI.UITypes
{
    /// <summary>
    /// A handler that GameController updates each frame while CanUpdate is true.
    /// </summary>
    public interface IUpdateHandler
    {
        void HandleUpdate();
        void HandleLateUpdate();
        int GetUpdateOrder();
        bool CanUpdate();
    }
}
