using TaldaRio;
using TaldaRio.Extensions;
using UnityEngine;

/// <summary>
/// View that blocks the board for a short time when we view the opponents
/// turn.
/// </summary>
public class DominoBlockOther : Node
{
    #region Private Variables
    private bool oldShowing;
    #endregion

    #region Properties
    public bool Showing { get; private set; }
    #endregion

    #region Public Methods
    /// <summary>
    /// Animate the view onto the screen
    /// </summary>
    public void Show()
    {
        // Ignored while already showing, so the hide timer is not restarted.
        if (!Showing)
        {
            Showing = true;
            this.SetActive(true);

            // Scales in over 0.125s, holds for 1s, then hides itself, so each Show blocks for
            // about 1.25s plus the hide animation.
            RunAction(new NodeActionSequence(
                new NodeActionScaleTo(0.125f, 1),
                new NodeActionDelay(1.0f))
            .OnFinish(action =>
            {
                Hide();
            })
            .SetTag("BlockAnim"));
        }
    }

    /// <summary>
    /// Animate the view off the screen
    /// </summary>
    private void Hide()
    {
        RunAction(new NodeActionScaleTo(0.125f, 0)
        .OnFinish(action =>
        {
            // Showing stays true until the scale-out finishes, so Show cannot start again
            // mid-hide.
            Finished();
        })
        .SetTag("BlockAnim"));
    }

    private void Finished()
    {
        Showing = false;
        this.SetActive(false);
    }
    #endregion
}
