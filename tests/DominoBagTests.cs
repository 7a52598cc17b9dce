/*
 * Tests the domino bag popup. The bag spawns a pile of tiles inside its spawn area, keeps a count
 * label, passes touches on the top tile to a callback, grows or trims the pile to a given number,
 * and fades its tiles out before destroying itself. Bag() builds the popup from a 6x4 sprite with
 * a label child and two templates and runs 20 frames; Tiles() reads the pile back in draw order.
 * Two more tests cover a bag tile's press feedback and how DominoBlock and Popup handle touches
 * outside them.
 */
using TaldaRio;
using UnityEngine;
using Xunit;

namespace Dominoes.Tests
{
    public class DominoBagTests : DominoTest
    {
        // A 6x4 popup at the origin; 0.3x0.6 tiles spawn in a 4x2.4 area there.
        private static DominoBag Bag()
        {
            SpriteRenderer popup = Sprite("Bag", null, 6, 4);
            Make<tk2dTextMesh>("LabelNumTiles", popup.transform);
            DominoBag bag = popup.gameObject.AddComponent<DominoBag>();
            bag.TileTemplate = Sprite("BagTile", null, 0.3f, 0.6f).gameObject;
            bag.SpawnAreaTemplate = Sprite("SpawnArea", null, 4, 2.4f).gameObject;
            // Twenty frames let the new bag set itself up before a test uses it.
            StandIn.Frames(20);
            return bag;
        }

        // From the bottom of the pile to the top.
        private static List<DominoBagTile> Tiles(DominoBag bag)
        {
            return bag.GetComponentsInChildren<DominoBagTile>().OrderBy(t => t.GetComponent<Renderer>().sortingOrder).ToList();
        }

        [Fact]
        public void BagSpawnsHandsOutAndTrimsTiles()
        {
            // A fixed seed makes the spawn positions repeat from run to run.
            UnityEngine.Random.InitState(3);
            DominoBag bag = Bag();
            tk2dTextMesh label = bag.GetChildLabel("LabelNumTiles");
            bag.Init(7);
            StandIn.Frame();
            List<DominoBagTile> tiles = Tiles(bag);
            Assert.Equal(7, tiles.Count);
            Assert.Equal("7", label.text);
            // Every tile lands within 60% of the spawn area's half-extents: 4 / 2 × 0.6 = 1.2
            // across and 2.4 / 2 × 0.6 = 0.72 up.
            Assert.All(tiles, t => Assert.True(Mathf.Abs(t.transform.position.x) <= 1.2f && Mathf.Abs(t.transform.position.y) <= 0.72f));
            // Init also records one of the spawned tiles as Board.BagTile.
            Assert.Contains(Board.BagTile, tiles.Select(t => t.gameObject));
            // Borders sit just outside each edge. The 6-wide popup's left border ends at x = -3,
            // and the 4-wide spawn area's right border starts at x = 2. The spawn area is an
            // instantiated copy of its template, hence "(Clone)" in the name.
            Assert.Equal(-3f, GameObject.Find("Bag_BorderLeft1").GetComponent<Renderer>().bounds.max.x, 3);
            Assert.Equal(2f, GameObject.Find("SpawnArea(Clone)_BorderRight1").GetComponent<Renderer>().bounds.min.x, 3);

            DominoBagTile top = tiles[6], touched = null;
            bag.OnTileTouched = t => touched = t;
            Drag(top.transform.position, top.transform.position);
            Assert.Same(top, touched);
            // With the top tile destroyed, a tap on the bottom tile calls no OnTileTouched.
            Destroy(top.gameObject);
            touched = null;
            Drag(tiles[0].transform.position, tiles[0].transform.position);
            Assert.Null(touched);
            // The label changes only when refreshed: 7 tiles minus the destroyed one gives "6".
            bag.RefreshNumTiles();
            Assert.Equal("6", label.text);
            bag.ShowNumTiles(false);
            Assert.False(label.gameObject.activeSelf);

            // Trimming takes tiles off the top of the pile. The three lowest stay in their order,
            // and none of them is left disabled.
            bag.SetNumTiles(3);
            StandIn.Frame();
            Assert.Equal(tiles.Take(3), Tiles(bag));
            Assert.All(Tiles(bag), t => Assert.False(t.Disabled));

            // Growing back to five keeps the tile already recorded as Board.BagTile instead of
            // picking a new one.
            Board.BagTile = tiles[0].gameObject;
            bag.SetNumTiles(5);
            StandIn.Frame();
            Assert.Equal(5, Tiles(bag).Count);
            Assert.Same(tiles[0].gameObject, Board.BagTile);
            bag.SetNumTiles(0);
            StandIn.Frame();
            Assert.Empty(Tiles(bag));
        }

        [Fact]
        public void OutroFadesTheTilesThenDestroysTheBag()
        {
            DominoBag bag = Bag();
            bag.Init(2);
            StandIn.Frame();
            SpriteRenderer tile = Tiles(bag)[0].GetComponent<SpriteRenderer>();
            Popup destroyed = null;
            bag.OnPreDestroy = p => destroyed = p;
            bag.OutroTween();
            // Seventeen frames into OutroTween the tiles are only partly faded, with alpha at most
            // 0.9. Three frames later OnPreDestroy has received the bag, and the bag compares
            // equal to null, as a destroyed object does.
            StandIn.Frames(17);
            Assert.InRange(tile.color.a, 0f, 0.9f);
            StandIn.Frames(3);
            Assert.Same(bag, destroyed);
            Assert.True(bag == null);
        }

        [Fact]
        public void BagTileScalesUpWhilePressedUnlessDisabled()
        {
            DominoBagTile tile = Sprite("Tile", Hand.transform, 1, 1).gameObject.AddComponent<DominoBagTile>();
            Vector2 at = Screen(tile.transform.position);
            StandIn.Frame();
            // Ten frames let each scale change finish: 1.1 while the tile is held, 1 after
            // release, and no growth once the tile is disabled.
            StandIn.MouseDown(at); StandIn.Frames(10);
            Assert.Equal(1.1f, tile.transform.lossyScale.x, 3);
            StandIn.MouseUp(at); StandIn.Frames(10);
            Assert.Equal(1f, tile.transform.lossyScale.x, 3);
            tile.Enable(false);
            StandIn.MouseDown(at); StandIn.Frames(10);
            Assert.Equal(1f, tile.transform.lossyScale.x, 3);
        }

        [Fact]
        public void BlockDimsAndEatsInputWhereAClosablePopupCloses()
        {
            DominoTile tile = Tile(3, 5, 0);
            StandIn.Frame();
            Game.SetTurn(true);
            // The tile sits at the hand's (0,-3), while the 1x1 block and the later popup sit at
            // the origin. "below" therefore hits the tile outside them, and "inside" hits them.
            Vector2 below = tile.transform.position, inside = Vector2.zero;
            DominoBlock block = Sprite("Block", null, 1, 1).gameObject.AddComponent<DominoBlock>();
            StandIn.Frames(20);

            // The block adds a child named Block_Dim, drawn at order -1 and sized to the
            // tk2dCamera screen extents so that it covers the whole view.
            SpriteRenderer dim = GameObject.Find("Block_Dim").GetComponent<SpriteRenderer>();
            Assert.Equal(-1, dim.sortingOrder);
            Assert.Equal(Camera.main.GetComponent<tk2dCamera>().ScreenExtents.size, (Vector2)dim.bounds.size);
            // A tap on the tile outside the block is eaten: no tile is selected and the block
            // stays.
            Drag(below, below);
            StandIn.Frames(30);
            Assert.Null(Hand.CurrentTile);
            Assert.True(block);

            Destroy(block.gameObject);
            Popup popup = Sprite("Popup", null, 1, 1).gameObject.AddComponent<Popup>();
            StandIn.Frames(20);
            // A tap inside the popup keeps it open, while a tap outside closes and destroys it.
            Drag(inside, inside);
            StandIn.Frames(30);
            Assert.True(popup);
            Drag(below, below);
            StandIn.Frames(30);
            Assert.True(popup == null);
        }
    }
}
