/*
 * Shows the pre-game bag as a pile of tappable tiles scattered over a separate spawn-area object,
 * with a count label, and shades the screen around both the popup and the spawn area with
 * semi-transparent border sprites. SetNumTiles only records the count and raises a flag, and
 * OnLateUpdate then spawns or destroys tiles to match. Borders are rebuilt every frame in the
 * editor, and in play mode after UpdateActions runs. bagTiles is kept in ascending sorting order,
 * and each tile is parented to the tile above it, with the topmost tile parented to the popup.
 * Touching a tile takes it out of the pile, disables the rest and raises OnTileTouched.
 */
using System;
using System.Collections.Generic;
using TaldaRio;
using TaldaRio.Extensions;
using UnityEngine;

/// <summary>
/// Popup that appears prior to starting a dominoes game to allow the
/// player to pick tiles from the bag before it's their turn.
/// </summary>
[ExecuteInEditMode]
public class DominoBag : Popup
{
    #region Delegates
    public delegate void OnTileTouchedDelegate(DominoBagTile tile);
    #endregion

    #region Public Variables
    /// <summary>
    /// Raised by OnTouched after the touched tile has left bagTiles and the remaining tiles have
    /// been disabled.
    /// </summary>
    public OnTileTouchedDelegate OnTileTouched;
    public GameObject TileTemplate;
    public GameObject SpawnAreaTemplate;
    #endregion

    #region Private Variables
    /// <summary>
    /// After SortTiles this holds no nulls and is ordered by ascending sorting order, so index 0 is
    /// the bottom of the pile and the last entry is the top.
    /// </summary>
    private List<GameObject> bagTiles = new List<GameObject>();
    private tk2dTextMesh labelNumTiles;
    [NonSerialized]
    private Texture2D borderTex;
    [NonSerialized]
    private GameObject borderLeft1;
    [NonSerialized]
    private GameObject borderLeft2;
    [NonSerialized]
    private GameObject borderRight1;
    [NonSerialized]
    private GameObject borderRight2;
    [NonSerialized]
    private GameObject borderTop1;
    [NonSerialized]
    private GameObject borderTop2;
    [NonSerialized]
    private GameObject borderBottom1;
    [NonSerialized]
    private GameObject borderBottom2;
    [NonSerialized]
    private GameObject spawnAreaObj;
    /// <summary>
    /// Set by UpdateActions and cleared in OnLateUpdate once the borders have been rebuilt.
    /// </summary>
    private bool refreshBorders;
    /// <summary>
    /// Set by SetNumTiles and cleared by RefreshTiles only when the spawn area and TileTemplate
    /// both exist, so the refresh is retried each late update until they do.
    /// </summary>
    private bool refreshTiles;
    private int oldNumTiles = 0;
    /// <summary>
    /// Sorting order for the next spawned tile. It starts one above the popup and only goes up, so
    /// newer tiles draw above older ones, until ClearTiles resets it.
    /// </summary>
    private int nextTileOrder = 0;
    private TileSorter sorter = new TileSorter();
    #endregion

    #region Properties
    public int NumTiles { get; private set; }
    #endregion

    #region Node
    protected override void OnAwake()
    {
        base.OnAwake();

        GameController.RegisterUpdateCallback(this, true);

        // Bag popup cant be closed like normal popups can
        Closable = false;

        // Bag popup doesnt block or apply the dim effect
        applyDim = false;

        labelNumTiles = GetChildLabel("LabelNumTiles");
    }

    protected override void OnStart()
    {
        base.OnStart();
        // Set here rather than in OnAwake so that it reads the popup's sorting order when the
        // popup starts.
        nextTileOrder = this.gameObject.GetSortingOrder() + 1;
        CreateBorders();
    }
    #endregion

    #region Popup
    /// <inheritdoc />
    public override void PreInit()
    {
        base.PreInit();
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// Initialize the bag with a certain amount of tiles
    /// </summary>
    /// <param name="tiles"></param>
    public void Init(int tiles)
    {
        SetNumTiles(tiles);
    }

    public void ShowNumTiles(bool show)
    {
        if (labelNumTiles != null)
            labelNumTiles.SetActive(show);
    }
    #endregion

    #region Borders
    private void CreateBorders()
    {
        if (SpawnAreaTemplate == null)
        {
            Debug.LogWarning("Bag needs a GameObject");
            return;
        }

        // A single 1x1 pixel of translucent black, created once and shared by all eight border
        // sprites. CreateBorderItem stretches it to size through localScale.
        if (borderTex == null)
        {
            borderTex = new Texture2D(1, 1);
            borderTex.SetPixel(0, 0, new Color(0, 0, 0, 0.4509804f));
            borderTex.Apply();
        }

        if (Cam != null)
        {
            GameObject[] go = CreateBorder(this.gameObject, borderTex);
            borderLeft1 = go[0];
            borderRight1 = go[1];
            borderBottom1 = go[2];
            borderTop1 = go[3];

            // Looks for a spawn area by Unity's default "(Clone)" instance name first, so repeated
            // rebuilds (every editor frame) reuse one instance instead of creating another each
            // time.
            spawnAreaObj = GameObject.Find(SpawnAreaTemplate.name + "(Clone)");
            if (spawnAreaObj == null)
            {
                spawnAreaObj = GameObject.Instantiate(SpawnAreaTemplate);
                spawnAreaObj.SetSortingLayer(this.gameObject.GetSortingLayer());
                // One sorting order below the popup, so the spawn area draws underneath it.
                spawnAreaObj.SetSortingOrder(this.gameObject.GetSortingOrder() - 1);
            }

            if (spawnAreaObj != null)
            {
                go = CreateBorder(spawnAreaObj, borderTex);
                borderLeft2 = go[0];
                borderRight2 = go[1];
                borderBottom2 = go[2];
                borderTop2 = go[3];
            }
        }
    }

    private GameObject[] CreateBorder(GameObject obj, Texture2D tex)
    {
        GameObject[] go = new GameObject[4];
        if (obj != null)
        {
            Bounds bounds = obj.GetBounds();
            // The left strip covers the gap from the screen's left edge to the object's left
            // bound, or is zero wide if the object reaches past that edge. For example, with xMin
            // -10 and bounds.min.x -4, width is 6 and posX is -7, the strip's centre.
            float width = bounds.min.x < Cam.ScreenExtents.xMin ? 0 : Mathf.Abs(Cam.ScreenExtents.xMin - bounds.min.x);
            float posX = Cam.ScreenExtents.xMin + width * 0.5f;

            go[0] = CreateBorderItem(obj, "BorderLeft1", tex, posX, 0, width, Cam.ScreenExtents.size.y);

            float widthRight = bounds.max.x > Cam.ScreenExtents.xMax ? 0 : Mathf.Abs(bounds.max.x - Cam.ScreenExtents.xMax);
            posX = Cam.ScreenExtents.xMax - widthRight * 0.5f;

            go[1] = CreateBorderItem(obj, "BorderRight1", tex, posX, 0, widthRight, Cam.ScreenExtents.size.y);

            float height = bounds.min.y < Cam.ScreenExtents.yMin ? 0 : Mathf.Abs(Cam.ScreenExtents.yMin - bounds.min.y);
            float posY = Cam.ScreenExtents.yMin + height * 0.5f;

            // The bottom and top strips are narrowed by both side widths so they don't overlap the
            // side strips. For example, a 20-wide screen with side strips of 6 and 4 gives a
            // 10-wide strip centred on the object.
            go[2] = CreateBorderItem(obj, "BorderBottom1", tex, bounds.center.x, posY, Cam.ScreenExtents.size.x - width - widthRight, height);

            height = bounds.max.y > Cam.ScreenExtents.yMax ? 0 : Mathf.Abs(bounds.max.y - Cam.ScreenExtents.yMax);
            posY = Cam.ScreenExtents.yMax - height * 0.5f;
            go[3] = CreateBorderItem(obj, "BorderTop1", tex, bounds.center.x, posY, Cam.ScreenExtents.size.x - width - widthRight, height);
        }

        return go;
    }

    private GameObject CreateBorderItem(GameObject target, string name, Texture2D tex, float posX, float posY, float width, float height)
    {
        // The name "<target>_<strip>" is both the lookup key and the name of a new object, so a
        // rebuild reuses the existing strip. The two border sets stay distinct because their
        // target names differ.
        GameObject itemObj = GameObject.Find(target.name + "_" + name);
        if (itemObj == null)
            itemObj = new GameObject(target.name + "_" + name);

        SpriteRenderer itemSprite = itemObj.GetOrAddComponent<SpriteRenderer>();

        Rect r = new Rect(0, 0, tex.width, tex.height);
        // With a centre pivot and one pixel per unit, the sprite is one unit square. The
        // localScale set below is therefore the strip's size in world units.
        Sprite s = Sprite.Create(tex, r, new Vector2(0.5f, 0.5f), 1);
        itemSprite.sortingLayerName = target.GetSortingLayer();
        itemSprite.sortingOrder = target.GetSortingOrder() + 1;

        // In edit mode the shared material is changed, because reading .material there would
        // create a separate material copy for each renderer.
        if (Application.isPlaying)
            itemSprite.material.mainTexture = tex;
        else
            itemSprite.sharedMaterial.mainTexture = tex;

        // The previous rebuild's sprite is destroyed, so rebuilds don't pile sprites up.
        Utils.Destroy(itemSprite.sprite);
        itemSprite.sprite = s;

        Color c = itemSprite.color;
        // Alpha is forced to 1 so that the texture alone sets the translucency.
        c.a = 1f;
        itemSprite.color = c;

        itemObj.transform.localPosition = new Vector3(posX, posY, 0);
        itemObj.transform.localScale = new Vector3(width, height, 1);

        return itemObj;
    }
    #endregion

    #region Popup
    protected override void OnActiveChanged(bool bEnable)
    {
        base.OnActiveChanged(bEnable);
    }
    #endregion

    #region Update
    protected override void OnLateUpdate()
    {
        base.OnLateUpdate();

        if (refreshTiles)
            RefreshTiles();

        // With ExecuteInEditMode the borders follow layout changes every editor frame. In play
        // mode they are rebuilt only after UpdateActions has flagged them.
        if (!Application.isPlaying || refreshBorders)
        {
            CreateBorders();
            refreshBorders = false;
        }
    }

    public override void UpdateActions(float deltaSeconds)
    {
        base.UpdateActions(deltaSeconds);
        // The spawn area copies the popup's scale, for example during a scale tween. Because the
        // bounds then change, the borders are rebuilt in the next late update.
        spawnAreaObj.transform.localScale = this.transform.localScale;
        refreshBorders = true;
    }
    #endregion

    #region Tiles
    public void SetNumTiles(int tiles)
    {
        // An unchanged count skips the refresh, but the tiles are still re-enabled below. This is
        // how tiles that OnTouched disabled become touchable again.
        if (tiles != NumTiles)
        {
            // A negative count is stored as 0, which makes RefreshTiles clear the whole pile.
            NumTiles = Mathf.Max(0, tiles);

            if (labelNumTiles != null)
                labelNumTiles.text = NumTiles.ToString();

            refreshTiles = true;
        }

        EnableTiles(true);
    }

    private void RefreshTiles()
    {
        if (spawnAreaObj != null && TileTemplate != null)
        {
            // There are three cases: clear everything, shrink from the top, or grow by spawning
            // the difference. The grow case also runs when the counts are already equal, and then
            // spawns nothing.
            if (NumTiles == 0)
                ClearTiles();
            else if (NumTiles < bagTiles.Count)
            {
                // For example, with 5 tiles and NumTiles 3, subNum is 2, and the indices removed
                // are 4 and then 3.
                int subNum = bagTiles.Count - NumTiles;
                for (int i = 0; i < subNum; i++)
                {
                    // Removes from the top of the pile first, indexing from the count before the
                    // loop (NumTiles + subNum) so that each removal leaves the lower entries in
                    // place. A null entry is skipped without removal, and SortTiles then drops it.
                    int tileIndex = NumTiles + subNum - 1 - i;
                    GameObject tileObj = bagTiles[tileIndex];
                    if (tileObj != null)
                    {
                        bagTiles.RemoveAt(tileIndex);
                        Utils.Destroy(tileObj);
                    }
                }

                SortTiles();
            }
            else
            {
                Bounds bounds = spawnAreaObj.GetBounds();

                // A 20% margin on each side keeps spawned tiles within the middle 60% of the spawn
                // area. For example, bounds 10 wide give an x range from min+2 to max-2.
                float paddingX = bounds.size.x * 0.2f;
                float paddingY = bounds.size.y * 0.2f;

                int numNew = NumTiles - bagTiles.Count;

                for (int i = 0; i < numNew; i++)
                {
                    SpawnTile(bounds, paddingX, paddingY);
                }

                // The label shares the sorting order with the first tile, move it
                // up by one to ensure it stays above.
                labelNumTiles.gameObject.SetSortingOrder(nextTileOrder);

                SortTiles();

                // A random bag tile is the one used if the player dosnt take
                // any tiles when the game begins.

                var scene = Node.CurrentScene as DominoGameScene;
                // A bag tile is chosen only if the board has none yet, so later refreshes keep the
                // first choice.
                if (scene != null && scene.Board != null && scene.Board.BagTile == null)
                {
                    scene.Board.BagTile = bagTiles.PickRandom();
                }
            }

            refreshTiles = false;
        }
    }

    /// <summary>
    /// Does nothing for a tile that isn't in the bag. With destroy false, the caller keeps the
    /// object, now out of the pile's parenting chain.
    /// </summary>
    public void RemoveTile(GameObject tile, bool destroy)
    {
        if (bagTiles.Remove(tile))
        {
            SortTiles();

            if (destroy)
                Utils.Destroy(tile);
        }
    }

    class TileSorter : IComparer<GameObject>
    {
        /// <summary>
        /// Null entries sort after all real tiles, and real tiles order by ascending sorting order.
        /// </summary>
        public int Compare(GameObject a, GameObject b)
        {
            if (a == null || b == null)
                return a == b ? 0 : (a == null ? 1 : -1);

            return a.GetSortingOrder().CompareTo(b.GetSortingOrder());
        }
    }

    private void SortTiles()
    {
        // Sorting first moves any nulls to the end, and RemoveAll then drops them before the chain
        // is rebuilt.
        bagTiles.Sort(0, bagTiles.Count, sorter);

        bagTiles.RemoveAll(l => l == null);

        // Handle the parenting
        int count = bagTiles.Count;
        // Each tile is parented to the one above it, so any movement or scaling of a tile carries
        // every tile beneath it. The world position is saved and restored, and the scale is reset,
        // so reparenting doesn't visibly move a tile.
        for (int a = 0; a < count - 1; a++)
        {
            var bot = bagTiles[a];
            var above = bagTiles[a + 1];

            var pos = bot.transform.position;
            bot.transform.parent = above.transform;
            bot.transform.localScale = Vector3.one;
            bot.transform.position = pos;
        }

        if (bagTiles.Count > 0)
        {
            var bot = bagTiles[bagTiles.Count - 1];
            var pos = bot.transform.position;
            bot.transform.parent = this.transform;
            bot.transform.localScale = Vector3.one;
            bot.transform.position = pos;
        }
    }

    private void SpawnTile(Bounds bounds, float paddingX, float paddingY)
    {
        // Instantiate is given no parent, so the localPosition set here is in world space.
        // Assigning the parent afterwards keeps that world position.
        GameObject tileObj = GameObject.Instantiate(TileTemplate);
        if (tileObj != null)
        {
            DominoBagTile tile = tileObj.GetOrAddComponent<DominoBagTile>();

            tile.gameObject.SetSortingLayer(this.gameObject.GetSortingLayer());
            tile.gameObject.SetSortingOrder(nextTileOrder);
            nextTileOrder++;

            tile.transform.localPosition = new Vector2(
                UnityEngine.Random.Range(bounds.min.x + paddingX, bounds.max.x - paddingX),
                UnityEngine.Random.Range(bounds.min.y + paddingY, bounds.max.y - paddingY));


            // move them down
            tile.transform.localPosition -= spawnAreaObj.transform.localPosition;

            // The integer overload of Random.Range excludes its maximum, so the tilt is a whole
            // number of degrees from -40 to 39.
            tile.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, UnityEngine.Random.Range(-40, 40)));
            tile.transform.parent = transform;
            tile.transform.localScale = Vector3.one;
            // The suffix is the count before this tile is added, so the tiles are numbered 0, 1, 2
            // and so on within a batch.
            tile.name = "BagTile-" + bagTiles.Count;
            // Unsubscribing first ensures the handler is attached only once.
            tile.OnTouched -= OnTouched;
            tile.OnTouched += OnTouched;
            bagTiles.Add(tileObj);
        }
    }

    /// <summary>
    /// Searches from the top of the pile, where touches are most likely, and stops at the first
    /// match.
    /// </summary>
    private void OnTouched(Button button)
    {
        var touchedTile = button as DominoBagTile;
        for (int i = bagTiles.Count - 1; i >= 0; i--)
        {
            if (touchedTile.GetGameObjectSafe() == bagTiles[i])
            {
                bagTiles.RemoveAt(i);
                break;
            }
        }

        // Rechaining before the touched tile is reparented gives the tiles below it new parents,
        // so they don't move with it.
        SortTiles();

        touchedTile.transform.parent = this.transform;
        touchedTile.transform.localScale = Vector3.one;

        // Only one tile can be taken per touch. The next SetNumTiles call re-enables whatever
        // remains.
        EnableTiles(false);

        if (OnTileTouched != null)
            OnTileTouched(touchedTile);
    }

    /// <summary>
    /// If the player has taken tiles manually then you can use this to ensure
    /// that the number displayed on the label is correct. This wont affect the
    /// underlying amount of tiles in the game, just the bag.
    /// </summary>
    public void RefreshNumTiles()
    {
        // Takes the count from the tiles still in the bag and doesn't set refreshTiles, so no
        // tiles are spawned or destroyed.
        NumTiles = Mathf.Max(0, bagTiles.Count);

        if (labelNumTiles != null)
            labelNumTiles.text = NumTiles.ToString();
    }

    private void EnableTiles(bool enable)
    {
        for (int i = 0; i < bagTiles.Count; i++)
        {
            GameObject tileObj = bagTiles[i];
            if (tileObj != null)
            {
                tileObj.GetComponent<DominoBagTile>().Enable(enable);
            }
        }
    }

    private void ClearTiles()
    {
        // Restarts the sorting-order counter so that a refilled pile begins just above the popup
        // again.
        nextTileOrder = this.gameObject.GetSortingOrder() + 1;
        for (int i = 0; i < bagTiles.Count; i++)
        {
            GameObject tileObj = bagTiles[i];
            if (tileObj != null)
            {
                Utils.Destroy(tileObj);
            }
        }

        bagTiles.Clear();
    }
    #endregion

    #region Popup
    /// <summary>
    /// Destroys the spawn area, the tiles and the border strips, none of which are children of the
    /// popup.
    /// </summary>
    protected override void OnDie()
    {
        base.OnDie();

        if (spawnAreaObj != null)
        {
            Utils.Destroy(spawnAreaObj);
            spawnAreaObj = null;
        }

        ClearTiles();
        ClearBorders();
    }

    private void ClearBorders()
    {
        if (borderLeft1 != null)
        {
            Utils.Destroy(borderLeft1);
            borderLeft1 = null;
        }

        if (borderRight1 != null)
        {
            Utils.Destroy(borderRight1);
            borderRight1 = null;
        }

        if (borderTop1 != null)
        {
            Utils.Destroy(borderTop1);
            borderTop1 = null;
        }

        if (borderBottom1 != null)
        {
            Utils.Destroy(borderBottom1);
            borderBottom1 = null;
        }

        if (borderLeft2 != null)
        {
            Utils.Destroy(borderLeft2);
            borderLeft2 = null;
        }

        if (borderRight2 != null)
        {
            Utils.Destroy(borderRight2);
            borderRight2 = null;
        }

        if (borderTop2 != null)
        {
            Utils.Destroy(borderTop2);
            borderTop2 = null;
        }

        if (borderBottom2 != null)
        {
            Utils.Destroy(borderBottom2);
            borderBottom2 = null;
        }
    }

    /// <inheritdoc />
    public override void OutroTween()
    {
        // Animate the popup away then destroy it
        NodeActionScaleTo scaleAction = new NodeActionScaleTo(OutroAnimationDuration, 2.0f);
        // The popup scales up to twice its size with an elastic ease-in while the tiles fade out
        // in parallel.
        scaleAction.Interpolator = new Interpolator.ElasticIn(0.6f);

        NodeActionInvoke invokePre = new NodeActionInvoke(() =>
        {
            if (OnPreDestroy != null)
                OnPreDestroy(this);
        });

        NodeActionInvoke invokeDestroy = new NodeActionInvoke(() =>
        {
            Destroy(gameObject);
        });

        // The steps run in order: scale, then notify OnPreDestroy, then destroy the popup, so
        // listeners hear about it before the object goes.
        NodeActionSequence sequence = new NodeActionSequence(scaleAction, invokePre, invokeDestroy);
        // If the action doesn't start, the listeners are notified and the popup is destroyed at
        // once, without the animation.
        if (!RunAction(sequence))
        {
            // This really shouldnt happen
            Debug.LogWarning(string.Format("Popup {0} failed to play outro so we will just destroy it.", this.name));
            if (OnPreDestroy != null)
                OnPreDestroy(this);
            Destroy(gameObject);
        }
        else
        {
            // Each tile runs its own fade on its DominoBagTile component alongside the popup's
            // sequence.
            for (int i = 0; i < bagTiles.Count; i++)
            {
                if (bagTiles[i] != null)
                {
                    var button = bagTiles[i].GetComponent<DominoBagTile>();
                    NodeActionFadeOut fadeAction = new NodeActionFadeOut(OutroAnimationDuration);
                    fadeAction.Interpolator = new Interpolator.ElasticIn(0.6f);

                    button.RunAction(fadeAction);
                }
            }
        }
    }
    #endregion
}
