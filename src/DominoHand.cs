using TaldaRio;

/// <summary>
/// The local player's tiles, its direct children, as an input container so that touches reach
/// them. A touched tile becomes the current one and the board suggests where it fits.
/// </summary>
public class DominoHand : WidgetContainer
{
    public DominoTile CurrentTile { get; private set; }

    public DominoBoard Board
    {
        get { return ((DominoGameScene)CurrentScene).Board; }
    }

    protected override void OnStart()
    {
        base.OnStart();

        // The tiles return to where they were laid out when a drag is dropped.
        foreach (DominoTile tile in GetComponentsInChildren<DominoTile>())
        {
            tile.InitHand();
            tile.OriginalHandPosition = tile.transform.localPosition;
        }

        EnableInput(true);
    }

    /// <summary>
    /// On the local player's turn each tile shows whether it fits the line; otherwise the
    /// feedback is cleared.
    /// </summary>
    public void ShowUsableTiles(bool localPlayerTurn)
    {
        foreach (DominoTile tile in GetComponentsInChildren<DominoTile>())
        {
            if (localPlayerTurn)
                tile.ShowUsableFeedback(Board.Fits(tile));
            else
                tile.ResetUsableFeedback();
        }
    }

    /// <summary>
    /// Selects the touched tile in place of the current one and shows its suggestions.
    /// </summary>
    public void TileTouchEnded(DominoTile tile, bool animate)
    {
        if (CurrentTile != null && CurrentTile != tile)
            CurrentTile.Select(false, animate);

        CurrentTile = tile;
        tile.Select(true, animate);
        Board.ShowSuggestions(tile);
    }

    public void TileUnSelected()
    {
        CurrentTile = null;
        Board.HideSuggestions();
    }
}
