using TaldaRio;

/// <summary>
/// The scene of a dominoes game: holds the board and the local player's hand, and is told whose
/// turn it is.
/// </summary>
public class DominoGameScene : GameScene
{
    public DominoBoard Board;
    public DominoHand Hand;
    public DominoBlockOther BlockOther;

    private bool localPlayerTurn;

    /// <summary>
    /// Starts a turn: on the local player's turn the tiles that fit the line are marked usable;
    /// on an opponent's turn the board is blocked for a moment.
    /// </summary>
    public void SetTurn(bool localPlayer)
    {
        localPlayerTurn = localPlayer;
        Hand.ShowUsableTiles(localPlayer);

        if (!localPlayer)
            BlockOther.Show();
    }

    public bool IsLocalPlayerTurn()
    {
        return localPlayerTurn;
    }
}
