using TaldaRio;
using TaldaRio.Extensions;
using UnityEngine;

/// <summary>
/// The line of placed tiles on the rug. Its ends are shown as suggestions where the selected
/// tile fits; the line runs left and right from the first tile, at the rug's centre.
/// </summary>
public class DominoBoard : Node
{
    public GameObject RugArea;
    public Widget LeftSuggestion;
    public Widget RightSuggestion;

    private int leftEnd = -1;
    private int rightEnd = -1;
    private Vector3 leftPos;
    private Vector3 rightPos;

    /// <summary>
    /// The bag tile used when the player takes none before the game begins.
    /// </summary>
    public GameObject BagTile { get; set; }

    /// <summary>
    /// The pips at the left end of the line, -1 while it is empty.
    /// </summary>
    public int LeftEnd
    {
        get { return leftEnd; }
    }

    public int RightEnd
    {
        get { return rightEnd; }
    }

    protected override void OnStart()
    {
        base.OnStart();
        HideSuggestions();
    }

    /// <summary>
    /// Any tile fits the empty line.
    /// </summary>
    public bool Fits(DominoTile tile)
    {
        return leftEnd < 0 || Fits(tile, leftEnd) || Fits(tile, rightEnd);
    }

    private static bool Fits(DominoTile tile, int end)
    {
        return tile.Values.A == end || tile.Values.B == end;
    }

    /// <summary>
    /// Shows a suggestion one tile length beyond each end that the tile fits, or only the left
    /// one at the rug's centre while the line is empty.
    /// </summary>
    public void ShowSuggestions(DominoTile tile)
    {
        Bounds bounds = tile.GetBounds();
        Vector3 step = new Vector3(Mathf.Max(bounds.size.x, bounds.size.y), 0, 0);
        bool first = leftEnd < 0;

        Suggest(LeftSuggestion, first || Fits(tile, leftEnd), first ? RugArea.GetBounds().center : leftPos - step);
        Suggest(RightSuggestion, !first && Fits(tile, rightEnd), rightPos + step);
    }

    private static void Suggest(Widget suggestion, bool show, Vector3 position)
    {
        suggestion.transform.position = position;
        suggestion.SetActive(show);
    }

    public void HideSuggestions()
    {
        LeftSuggestion.SetActive(false);
        RightSuggestion.SetActive(false);
    }

    /// <summary>
    /// Moves the hand's current tile onto the board at the left or right suggestion, turned so
    /// that its side matching that end meets the line, and makes its other side the new end.
    /// </summary>
    public void PlaceTile(bool left)
    {
        DominoHand hand = ((DominoGameScene)CurrentScene).Hand;
        DominoTile tile = hand.CurrentTile;
        Vector3 target = (left ? LeftSuggestion : RightSuggestion).transform.position;
        bool first = leftEnd < 0;

        hand.TileUnSelected();
        tile.PreThrow();
        tile.ResetUsableFeedback();
        tile.SelectedInHand = false;
        tile.Placed = true;
        tile.transform.parent = transform;

        // Turned Left, side A faces the left; turned Right, it faces the right.
        bool aFacesLeft = first || (tile.Values.A == (left ? leftEnd : rightEnd)) != left;
        tile.Rotate(aFacesLeft ? DominoTile.Orientation.Left : DominoTile.Orientation.Right);
        tile.RunAction(new NodeActionMoveTo(0.2f, target, true));

        if (left || first)
        {
            leftEnd = aFacesLeft ? tile.Values.A : tile.Values.B;
            leftPos = target;
        }

        if (!left || first)
        {
            rightEnd = aFacesLeft ? tile.Values.B : tile.Values.A;
            rightPos = target;
        }
    }
}
