/*
 * Builds a dominoes table for the tests and checks how tiles are played on it. DominoTest makes a
 * game scene with a board, rug, two suggestion widgets, a hand and a hidden opponent-turn view;
 * Tile() makes a hand tile with its joint sprites, two sides of seven pips and a packed value
 * byte. DominoTableTests then drive tiles with simulated mouse input and frames. They cover
 * showing pips, lifting when selected, tapping, dragging onto the nearer fitting end of the board,
 * turning with upright pips, picking joint sprites, sorting pips above the tile, comparing tiles,
 * and the timing of the opponent's-turn view.
 */
using TaldaRio;
using UnityEngine;
using Xunit;
using O = DominoTile.Orientation;

namespace Dominoes.Tests
{
    // A game scene, its board (12x5 rug at 0,0), hand at (0,-3), hidden block view.
    public abstract class DominoTest : EngineTest
    {
        protected readonly DominoGameScene Game;
        protected readonly DominoBoard Board;
        protected readonly DominoHand Hand;

        protected DominoTest()
        {
            MakeController();
            // The block and dim tests read ScreenExtents from a tk2dCamera on the main camera.
            Camera.main.gameObject.AddComponent<tk2dCamera>();
            Game = Make<DominoGameScene>("Game");
            Game.Board = Board = Make<DominoBoard>("Board", Game.transform);
            Board.RugArea = Sprite("Rug", Board.transform, 12, 5).gameObject;
            Board.LeftSuggestion = Make<Widget>("Left", Board.transform);
            Board.RightSuggestion = Make<Widget>("Right", Board.transform);
            Game.Hand = Hand = Make<DominoHand>("Hand", Game.transform);
            Hand.transform.position = new Vector3(0, -3, 0);
            Game.BlockOther = Make<DominoBlockOther>("BlockOther");
            // The opponent view starts shrunk to zero and inactive, so the turn test can watch it
            // grow to scale 1 when shown.
            Game.BlockOther.transform.localScale = Vector3.zero;
            Game.BlockOther.gameObject.SetActive(false);
        }

        protected static SpriteRenderer Sprite(string name, Transform parent, float width, float height)
        {
            SpriteRenderer sprite = Make<SpriteRenderer>(name, parent);
            sprite.size = new Vector2(width, height);
            return sprite;
        }

        // A 1x1 tile in the hand, built asleep as a scene holds it.
        protected DominoTile Tile(int a, int b, float x)
        {
            GameObject go = Make<tk2dSprite>("Tile", Hand.transform).gameObject;
            go.SetActive(false);
            go.transform.localPosition = new Vector3(x, 0, 0);
            go.AddComponent<WidgetGroup>();
            // These are the joint sprites GetJoint chooses between, plus the arrow that shows a
            // tile is usable.
            foreach (string child in new[] { "SpriteArrow", "Right", "Right-Double", "Right-Left", "Bottom" })
                Make<tk2dSprite>(child, go.transform);
            DominoTile tile = go.AddComponent<DominoTile>();
            tile.Values = new DominoTile.TileValues { A = a, B = b };
            tile.SideA = Sprite("A", go.transform, 0, 0).transform;
            tile.SideB = Sprite("B", go.transform, 0, 0).transform;
            // Fourteen pips: the first seven go under SideA and the rest under SideB, and Shown()
            // counts the active ones on each side.
            for (int i = 0; i < 14; i++)
                Make<SpriteRenderer>("Pip", i < 7 ? tile.SideA : tile.SideB).gameObject.AddComponent<DominoTilePip>();
            go.SetActive(true);
            // Values are packed with A in the high nibble and B in the low one, so Tile(3, 5, …)
            // gives 3 << 4 | 5 = 0x35 = 53.
            tile.SetValues((byte)(a << 4 | b));
            return tile;
        }
    }

    public class DominoTableTests : DominoTest
    {
        private static void Move(DominoTile tile, Vector2 to)
        {
            StandIn.MouseDown(Screen(tile.transform.position)); StandIn.Frame();
            // Forty frames of held drag and twenty after release give the drag and any placing or
            // slide-back motion time to finish.
            StandIn.MouseMove(Screen(to)); StandIn.Frames(40);
            StandIn.MouseUp(Screen(to)); StandIn.Frames(20);
        }

        private void Ends(int left, int right)
        {
            Assert.Equal(new[] { left, right }, new[] { Board.LeftEnd, Board.RightEnd });
        }

        private static void Near(float x, float y, Vector3 actual)
        {
            // Vector2 == accepts a squared distance under about 1e-10 and drops z, so only x and y
            // are checked.
            Assert.True(new Vector2(x, y) == (Vector2)actual);
        }

        private static int[] Shown(DominoTile tile)
        {
            // Counts the active pip children under each side, A first, then B.
            return new[] { tile.SideA, tile.SideB }.Select(side => side.Cast<Transform>().Count(pip => pip.gameObject.activeSelf)).ToArray();
        }

        [Fact]
        public void TileShowsPipsLiftsWhenSelectedAndFadesWhenUnusable()
        {
            DominoTile tile = Tile(0, 0, 0);
            StandIn.Frame();
            tile.SetValues(0x35);
            // 0x35 shows three pips on A and five on B; with Front off, both sides show none.
            Assert.Equal(new[] { 3, 5 }, Shown(tile));
            tile.Front = false;
            Assert.Equal(new[] { 0, 0 }, Shown(tile));

            tile.Select(true);
            StandIn.Frames(20);
            Assert.Equal(0.25f, tile.transform.localPosition.y, 3);

            GameObject arrow = tile.GetChildSprite("SpriteArrow").gameObject;
            // Turning the feedback on and straight off leaves the arrow hidden and the tile at
            // alpha 0.7.
            tile.ShowUsableFeedback(true);
            tile.ShowUsableFeedback(false);
            StandIn.Frames(20);
            Assert.False(arrow.activeSelf);
            Assert.Equal(0.7f, tile.GetComponent<tk2dSprite>().color.a, 3);
        }

        [Fact]
        public void TapSelectsOnLocalTurnAndDragPlacesAtNearerSuggestionElseSlidesBack()
        {
            DominoTile first = Tile(3, 5, -2), tie = Tile(6, 3, 0.5f), one = Tile(6, 5, 2), back = Tile(2, 2, 4);
            StandIn.Frame();
            Vector2 at = first.transform.position;
            // It is not yet the local player's turn, so a tap selects nothing.
            Drag(at, at);
            Assert.Null(Hand.CurrentTile);
            Game.SetTurn(true);
            Drag(at, at);
            Assert.Same(first, Hand.CurrentTile);
            Assert.True(first.SelectedInHand && Board.LeftSuggestion.isActiveAndEnabled);

            // The first tile goes to the middle of the board at (0,0), leaving ends 3 and 5.
            Move(first, new Vector2(0.3f, 0.3f));
            Near(0, 0, first.transform.position);
            Assert.Same(Board.transform, first.transform.parent);
            Assert.False(first.GetChildSprite("SpriteArrow").gameObject.activeSelf);
            Ends(3, 5);

            // Fits the right end only: only that suggestion shows.
            Move(one, new Vector2(-1.2f, 0.3f));
            // (6,5) joins the right-hand 5 and lands at x = 1, exposing its 6.
            Near(1, 0, one.transform.position);
            Ends(3, 6);

            // From x = 0.5 straight up both are as near: ties go left.
            Move(tie, new Vector2(0.5f, 1.5f));
            // Placed tiles fill x = 0 and x = 1, so the left spot is at x = -1 and the right at x
            // = 2, each 1.5 from x = 0.5. The tile goes left, where its 3 meets the 3 and exposes
            // 6.
            Near(-1, 0, tie.transform.position);
            Ends(6, 6);

            // (2,2) fits neither 6 end, so dropping it slides it back to its hand slot at local
            // (4,0) and clears the selection.
            Move(back, new Vector2(7, 4.5f));
            Assert.False(back.Placed);
            Near(4, 0, back.transform.localPosition);
            Assert.Null(Hand.CurrentTile);
            Game.SetTurn(true);
            // A new turn leaves the unusable tile without its arrow.
            Assert.False(back.GetChildSprite("SpriteArrow").gameObject.activeSelf);
            // A tap on a tile that can't be dragged is still a tap when the finger slips off and back.
            StandIn.MouseDown(Screen(back.transform.position)); StandIn.Frame();
            StandIn.MouseMove(Screen(new Vector2(4, -4.5f))); StandIn.Frame();
            StandIn.MouseUp(Screen(back.transform.position)); StandIn.Frame();
            Assert.Same(back, Hand.CurrentTile);
        }

        [Fact]
        public void TileTurnsWithUprightPipsPicksJointsAndOrdersPips()
        {
            DominoTile tile = Tile(3, 5, 0), other = Tile(5, 3, 2);
            StandIn.Frame();
            tile.Rotate(O.Left);
            tile.RunAction(new NodeActionDelay(1));
            StandIn.Frame();
            // The tile turns to 90 degrees about z, while each pip keeps a world angle of 0 and so
            // stays upright.
            Assert.Equal(90f, tile.transform.eulerAngles.z, 3);
            Assert.All(tile.GetComponentsInChildren<DominoTilePip>(), pip => Assert.Equal(0f, pip.transform.eulerAngles.z, 3));
            // Facing up, a plain joint is "Right", a double uses "Right-Double", and one with a
            // Left neighbour uses "Right-Left". After the tile turns right, a left joint is
            // "Bottom".
            string[] joints = { tile.GetJoint(O.Up, false, O.None).name, tile.GetJoint(O.Up, true, O.None).name, tile.GetJoint(O.Up, true, O.Left).name };
            Assert.Equal(new[] { "Right", "Right-Double", "Right-Left" }, joints);
            tile.Rotate(O.Right);
            Assert.Equal("Bottom", tile.GetJoint(O.Left, false, O.None).name);

            // Pips are drawn one step above the tile, so order 20 gives them 21.
            tile.SetOrderInLayer(20, true);
            Assert.All(tile.GetComponentsInChildren<DominoTilePip>(), pip => Assert.Equal(21, pip.GetComponent<Renderer>().sortingOrder));
            Destroy(tile.GetComponentInChildren<DominoTilePip>().gameObject);
            Assert.Equal(7, tile.GetComponent<WidgetGroup>().OnGroupOrderInLayerChanged.GetInvocationList().Length);

            // (3,5) sorts before (5,3), any tile sorts after null, and a tile compared with itself
            // is expected to give -1.
            Assert.Equal(new[] { -1, 1, 1, -1 }, new[] { tile.CompareTo(other), other.CompareTo(tile), tile.CompareTo(null), tile.CompareTo(tile) });
            // IsSameTile needs the same values in the same order: (3,5) and (5,3) differ until
            // other is set to 0x35.
            Assert.False(tile.IsSameTile(other));
            other.SetValues(0x35);
            Assert.True(tile.IsSameTile(other));
        }

        [Fact]
        public void OpponentsTurnShowsTheBlockViewForAboutASecondAndAQuarter()
        {
            DominoBlockOther other = Game.BlockOther;
            Game.SetTurn(false);
            Assert.True(other.gameObject.activeSelf);
            // Five frames of 0.05 s, 0.25 s in all, bring the view to full scale.
            StandIn.Frames(5, 0.05f);
            Assert.Equal(1f, other.transform.localScale.x, 3);

            // A second SetTurn(false) while the view is showing starts no second action.
            Game.SetTurn(false);
            Assert.Single(other.RunningActions);
            // At 23 frames in all (1.15 s after the first call) the view is still up. At 27 frames
            // (1.35 s) it is hidden and Showing is false.
            StandIn.Frames(18, 0.05f);
            Assert.True(other.gameObject.activeSelf);
            StandIn.Frames(4, 0.05f);
            Assert.False(other.gameObject.activeSelf || other.Showing);
        }
    }
}
