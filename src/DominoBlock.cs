using TaldaRio;

/// <summary>
/// Popup that is used to block interaction for external activity which was
/// happening outside of the main dominoes board, such as the opponent bag
/// and lobby view.
/// </summary>
public class DominoBlock : Popup
{
    /// <inheritdoc />
    protected override void OnAwake()
    {
        base.OnAwake();

        // The block popup cant be manually closed
        Closable = false;

        // The block popup does dim the board
        applyDim = true;
    }
}
