/*
 * Builds a small dominoes scene from sized tk2dSprite objects, then drives it with scripted
 * touches and frame steps and prints what the game did. Main points the game host at a local
 * GameServer and assembles the board, a hand of four tiles, the opponent block and the bag. It
 * then takes a tile from the bag and plays two local turns with an opponent turn between them.
 * Play picks the first hand tile the board says fits, taps it to show suggestions and drags it
 * onto one. Touch turns a world point into a screen point through the main camera and steps one
 * frame after each touch.
 */
using TaldaRio;
using UnityEngine;

namespace Dominoes.Example
{
    /// <summary>Unity's part: builds a domino table, runs frames, delivers touches, prints what the game did.</summary>
    public class Program
    {
        public static void Main()
        {
            // The game server stand-in, on a free loopback port, answers the store's product request.
            GameServer.Server server = GameServer.Server.Start(GameServer.Server.FreePort());
            // Uses the port the started server reports, so requests to the game host reach it.
            ProjectSettings.GetInstance().GameSettings.GameHost = "http://127.0.0.1:" + server.Port;
            StandIn.Play();
            new GameObject("GameController").AddComponent<GameController>();
            new GameObject("Camera", typeof(Camera), typeof(tk2dCamera));
            GameObject prefabs = new GameObject("Prefabs");
            // Templates are parented under this inactive object, so they stay inactive in the
            // hierarchy.
            prefabs.SetActive(false);

            DominoGameScene scene = new GameObject("Game").AddComponent<DominoGameScene>();
            // Part takes a name, a parent, a local x and y, a sprite width and height, and a
            // sorting order; the board sits at the scene origin with zero size.
            DominoBoard board = scene.Board = Part("Board", scene.transform, 0, 0, 0, 0, 0).AddComponent<DominoBoard>();
            board.RugArea = Part("Rug", board.transform, 0, 1.5f, 14, 5, 0);
            board.LeftSuggestion = Part("Left", board.transform, 0, 0, 2, 1, 1).AddComponent<Widget>();
            board.RightSuggestion = Part("Right", board.transform, 0, 0, 2, 1, 1).AddComponent<Widget>();
            GameObject hand = Part("Hand", scene.transform, 0, -3.5f, 0, 0, 0);
            // Each value packs a tile's two sides into hex digits: Tile turns 0x35 into A = 3 and
            // B = 5.
            int[] values = { 0x35, 0x62, 0x51, 0x44 };
            for (int i = 0; i < values.Length; i++)
                Tile(hand.transform, values[i], i * 1.5f - 2.25f);
            // The hand is added after its tiles exist, because its OnStart walks them to record
            // their laid-out positions.
            scene.Hand = hand.AddComponent<DominoHand>();
            scene.BlockOther = Part("BlockOther", scene.transform, 0, 1.5f, 14, 5, 40).AddComponent<DominoBlockOther>();
            // Hidden until SetTurn(false) calls Show on it.
            scene.BlockOther.gameObject.SetActive(false);

            GameObject bagObj = Part("Bag", null, 0, 0, 6, 4, 50);
            // Kept inactive while its component and templates are set up, so Unity defers the
            // component's Awake and OnEnable until activation below.
            bagObj.SetActive(false);
            Part("LabelNumTiles", bagObj.transform, 0, 1.6f, 1, 0.5f, 50).AddComponent<tk2dTextMesh>();
            DominoBag bag = bagObj.AddComponent<DominoBag>();
            bag.TileTemplate = Part("BagTile", prefabs.transform, 0, 0, 0.4f, 0.8f, 0);
            bag.SpawnAreaTemplate = Part("SpawnArea", prefabs.transform, 0, 0, 4, 2.4f, 0);
            bagObj.SetActive(true);
            StandIn.Frames(30);

            bag.Init(7);
            StandIn.Frame();
            Console.WriteLine("bag: " + bag.NumTiles + " tiles");
            bag.OnTileTouched = tile => Console.WriteLine("taken: " + tile.name);
            // Picks the bag tile with the highest sorting order, which is drawn over the others at
            // its position.
            DominoBagTile top = bag.GetComponentsInChildren<DominoBagTile>().MaxBy(t => t.GetComponent<Renderer>().sortingOrder);
            // A tap is a Began and then an Ended at the same point, each followed by one frame.
            Touch(top.transform.position, TouchPhase.Began);
            Touch(top.transform.position, TouchPhase.Ended);
            bag.RefreshNumTiles();
            Console.WriteLine("bag: " + bag.NumTiles + " tiles");
            bag.OutroTween();
            StandIn.Frames(30);

            // A local turn, then an opponent turn given 100 frames, then a second local turn
            // against the line that the first turn started.
            Play(scene);
            scene.SetTurn(false);
            StandIn.Frames(100);
            Play(scene);
            server.Stop();
        }

        // The local player's turn: taps a tile that fits, then drags it onto its suggestion.
        private static void Play(DominoGameScene scene)
        {
            scene.SetTurn(true);
            // On the first turn the line is empty, so Board.Fits accepts the first tile in the
            // hand.
            DominoTile tile = scene.Hand.GetComponentsInChildren<DominoTile>().First(scene.Board.Fits);
            Touch(tile.transform.position, TouchPhase.Began);
            Touch(tile.transform.position, TouchPhase.Ended);
            StandIn.Frames(20);

            Widget left = scene.Board.LeftSuggestion;
            // While the line is empty ShowSuggestions enables only the left suggestion; otherwise
            // the left one is used when active and the right one when not.
            Vector3 to = (left.isActiveAndEnabled ? left : scene.Board.RightSuggestion).transform.position + new Vector3(0.2f, 0.2f, 0);
            Touch(tile.transform.position, TouchPhase.Began);
            // Thirty Moved touches at the destination, each followed by a frame, come before the
            // release.
            for (int i = 0; i < 30; i++)
                Touch(to, TouchPhase.Moved);
            Touch(to, TouchPhase.Ended);
            StandIn.Frames(20);
            Console.WriteLine("placed: " + tile + "; line ends " + scene.Board.LeftEnd + "|" + scene.Board.RightEnd);
        }

        private static void Touch(Vector3 world, TouchPhase phase)
        {
            // Touches are given in screen coordinates, so the world point goes through the main
            // camera first.
            StandIn.Touch(Camera.main.WorldToScreenPoint(world), phase);
            StandIn.Frame();
        }

        private static void Tile(Transform hand, int value, float x)
        {
            GameObject go = Part("Tile", hand, x, 0, 1, 2, 10);
            // Built inactive and activated once its values and sides are set.
            go.SetActive(false);
            Part("SpriteArrow", go.transform, 0, 1.3f, 0.3f, 0.3f, 12);
            foreach (string joint in new[] { "Top", "Right", "Bottom", "Left" })
                new GameObject(joint).transform.SetParent(go.transform, false);
            go.AddComponent<WidgetGroup>();
            DominoTile tile = go.AddComponent<DominoTile>();
            // The high hex digit becomes side A and the low one side B.
            tile.Values = new DominoTile.TileValues { A = value >> 4, B = value & 0xF };
            tile.SideA = Side(go.transform, 0.5f);
            tile.SideB = Side(go.transform, -0.5f);
            go.SetActive(true);
            // The packed value is cast to byte; all the values used here are below 0x100.
            tile.SetValues((byte)value);
        }

        private static Transform Side(Transform tile, float y)
        {
            Transform side = Part("Side", tile, 0, y, 0, 0, 10).transform;
            // Seven pips on a 3x3 grid 0.25 apart: i % 3 gives the column and i / 3 the row, so i
            // = 0 to 6 fill the first two rows and the left cell of the third, with i = 4 at the
            // centre.
            for (int i = 0; i < 7; i++)
                Part("Pip", side, (i % 3 - 1) * 0.25f, (i / 3 - 1) * 0.25f, 0.1f, 0.1f, 11).AddComponent<DominoTilePip>();
            return side;
        }

        private static GameObject Part(string name, Transform parent, float x, float y, float width, float height, int order)
        {
            // Every part is a tk2dSprite so that it can be given a size and a sorting order;
            // SetParent with false keeps the local values set next as given.
            GameObject go = new GameObject(name, typeof(tk2dSprite));
            go.transform.SetParent(parent, false);
            go.transform.localPosition = new Vector3(x, y, 0);
            go.GetComponent<tk2dSprite>().size = new Vector2(width, height);
            go.GetComponent<tk2dSprite>().sortingOrder = order;
            return go;
        }
    }
}
