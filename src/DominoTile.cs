/*
 * Domino tile widget built on Button that holds two pip values, draws them by toggling child
 * objects under SideA and SideB, and lets the player drag the tile from the hand onto the board.
 * SetValues(byte) unpacks a tile Id into the two values, and RefreshVisuals redraws whenever the
 * values or the Front flag change. A drag starts in OnTouchMoved, which sets isMoving and moves
 * the tile toward the touch. OnTouchEnded then either asks the board to place the tile at the
 * nearer active suggestion within range, or slides it back to OriginalHandPosition. InitHand must
 * be called first, because touch handling relies on Hand. GetJoint maps a board-side zone through
 * the tile's current orientation to a named child transform.
 */
using UnityEngine;
using TaldaRio.UI.UITypes;
using System;
using TaldaRio;
using TaldaRio.Extensions;
using System.Collections.Generic;

public class DominoTile : Button 
{    
	/// <summary>
	/// Serializable pair of side values. SetValues passes them through Clamp, but direct writes to
	/// A or B skip that step.
	/// </summary>
	[Serializable]
	public class TileValues 
	{
		public int A,B;
		
		public TileValues() { }
		
		/// <summary>
		/// Sum of both sides; for example, A = 6 and B = 3 give 9.
		/// </summary>
		public int Total() 
		{
			return A+B;
		}
	}
	
	/// <summary>
	/// Up to Left run clockwise as 1 to 4, which RotateZone depends on when it adds steps and
	/// wraps. None is -1, so it never matches a zone.
	/// </summary>
	public enum Orientation 
	{
		Up 		= 1,	// 0001
		Right 	= 2,	// 0010
		Down 	= 3,	// 0011
		Left 	= 4,	// 0100
        None    = -1    //no value
	}

	public TileValues Values;

	public Transform SideA;

	public Transform SideB;
	
	/// <summary>
	/// Packed tile code written by SetValues(byte). The comparison methods and IsSameTile read only
	/// this field, never Values.
	/// </summary>
	[HideInInspector] 
	public byte Id;

	[HideInInspector]
	public bool Placed;
    [HideInInspector]
    public bool SelectedInHand;

	[HideInInspector] 
	public int Player;
	
	/// <summary>
	/// Only Rotate updates both this field and the transform. Assigning it directly changes what
	/// GetJoint and the vertical and horizontal checks report without turning the tile.
	/// </summary>
	[HideInInspector]
	public Orientation TileOrientation = Orientation.Up;

	public bool JoinSquare;
	
	public bool SideTile;

	public Action OnInitialUpdate;	

	[NonSerialized]
	private NodeActionSequence returnToOriginalPositionAction;
	/// <summary>
	/// Base sorting order sent to child groups. It is replaced only when SetOrderInLayer is called
	/// with overrideOriginal.
	/// </summary>
	[NonSerialized]
	private int originalOrderInLayer;
	[NonSerialized]
	private bool mouseOnClicked;
	/// <summary>
	/// Set only by ShowUsableFeedback and ResetUsableFeedback. A tile that is not usable cannot
	/// start a drag.
	/// </summary>
	[NonSerialized]
	private bool isUsable;
	private bool front = true;

	/// <summary>
	/// Target of the 0.2 s slide back when a drag ends without placing the tile. This class only
	/// reads it.
	/// </summary>
	public Vector2 OriginalHandPosition;

	private bool possibilitiesShowing;

    /// <summary>
    /// Pip children collected once in OnAwake. UpdateActions resets their rotation while actions
    /// run.
    /// </summary>
    private List<DominoTilePip> tilePips = new List<DominoTilePip>();

	[NonSerialized]
	DominoHand Hand;

	/// <summary>
	/// True from the first qualifying drag move until the touch ends or PreThrow runs. While it is
	/// set, ContainsPoint accepts every point, so the drag is not lost when the finger leaves the
	/// tile.
	/// </summary>
	private bool isMoving;
    private InputData lastMove;
    /// <summary>
    /// Holds the current select or return move so that the next one can stop it first.
    /// </summary>
    private NodeAction selectTileAction;
    /// <summary>
    /// Holds the current alpha fade so that a new fade can stop the old one before it runs.
    /// </summary>
    private NodeAction usableTileAction;

    /// <summary>
    /// Redraws only on a real change. When false, the sprite becomes "tile-back" and both sides
    /// draw as 0 pips, while Values stays unchanged.
    /// </summary>
    public bool Front 
	{
		get {return front;}
		set 
		{
			if(front != value)
			{
				front = value;
				RefreshVisuals ();
			}
		}
	}

	#region Initialization

	/// <summary>
	/// Finds the DominoHand on the transform named "Hand". Until this runs, OnTouchEnded returns
	/// right after the base call.
	/// </summary>
	public void InitHand()
	{
		Hand = GetTransform ("Hand").GetComponent<DominoHand> ();
	}

	#endregion

	#region Layout
	/// <summary>
	/// Also makes the order the stored base order. SetOrderInLayer deselects the tile along the
	/// way.
	/// </summary>
	public void GridLayoutUpdate(int order)
	{
		SetOrderInLayer (order, true);
	}
	#endregion

	#region Unity Callbacks

	/// <summary>
	/// While any action runs on an active, enabled tile, each pip has its world rotation reset
	/// before the base class advances the actions for this frame.
	/// </summary>
	public override void UpdateActions(float deltaSeconds)
	{
		if (RunningActions != null && RunningActions.Count > 0 && IsActive && enabled) {
            for(int i=0; i < tilePips.Count; i++)
                tilePips[i].DominoTileRotationChanged();
		}

		base.UpdateActions (deltaSeconds);
	}

	/// <summary>
	/// Reapplies the inspector values through SetValues, so edits are clamped and the pips are
	/// redrawn.
	/// </summary>
	protected override void OnEditorChanged()
	{
		base.OnEditorChanged ();
		SetValues (Values.A, Values.B);
	}

    protected override void OnAwake()
    {
        base.OnAwake();
        RefreshVisuals();
        // Runs after the first RefreshVisuals, so pips exist for the rotation resets done in
        // UpdateActions.
        tilePips.AddRange(GetComponentsInChildren<DominoTilePip>());
    }

    #endregion

    #region Widget Callbacks

    /// <summary>
    /// Clears any leftover drag flag on a usable, enabled tile before the base class handles the
    /// touch.
    /// </summary>
    public override void OnTouchBegan(InputData input)
	{
		if (isUsable && !Disabled) 
		{
			isMoving = false;
		}
		base.OnTouchBegan (input);
	}
	
	/// <summary>
	/// The base class runs first. The method then handles either the end of a drag or a plain tap.
	/// </summary>
	public override void OnTouchEnded(InputData input)
	{
		base.OnTouchEnded (input);

		if (Hand == null) {
			return;
		}

		if (isMoving) {
			isMoving = false;
			MoveEventInside = false;

			bool defaultReturn = true;
			
			//Check if placeable in the current position
			
			Bounds rugArea = Hand.Board.RugArea.GetBounds();
			
			// Placement is tried only when the touch ends inside the board's rug bounds, tested in
			// 2D.
			if(rugArea.Contains2D(input.TouchPos))
			{
				Bounds tb= GetBounds();
				
				// Snap radius is three times the tile's larger side, then squared. For example, a
				// 1 x 2 tile gives 6, which is compared as 36.
				float maxDist = Mathf.Max(tb.size.x*3, tb.size.y*3); 
				maxDist *= maxDist; 
				
				// -1 marks a suggestion that is missing, inactive or disabled. A distance of
				// exactly 0 also fails the range test below.
				float leftDist  = (Hand.Board.LeftSuggestion!=null && Hand.Board.LeftSuggestion.isActiveAndEnabled ? Hand.Board.LeftSuggestion.SqrtDistTo(this) : -1);
				float rightDist = (Hand.Board.RightSuggestion!=null && Hand.Board.RightSuggestion.isActiveAndEnabled ? Hand.Board.RightSuggestion.SqrtDistTo(this) : -1);
				
				if( (leftDist>0 && leftDist <= maxDist) || (rightDist>0 && rightDist <= maxDist) )
				{
					// The flag is true when only the left suggestion is available, or when both
					// are and left is no farther. For example, left 4 and right 10 give true, left
					// 10 and right 4 give false, and only right available gives false.
					Hand.Board.PlaceTile((leftDist != -1 && rightDist == -1 || leftDist <= rightDist) && !(leftDist == -1 && rightDist != -1));
					
					defaultReturn=false;
				}
			}

			//set original position
			if(defaultReturn)
			{
				// Not placed: the tile is deselected in the hand. Any earlier select move is
				// stopped before the 0.2 s slide back starts, so two moves never run at once.
				SelectedInHand = false;
				Hand.TileUnSelected();

				//return to selected position
				if(selectTileAction != null)
					StopAction(selectTileAction);
				
				selectTileAction = new NodeActionMoveToAxis(0.2f, OriginalHandPosition, true, true, true);
				RunAction(selectTileAction);

			}
		} else {
			// A tap is reported to the hand only when the current scene is a DominoGameScene and
			// it is the local player's turn.
			DominoGameScene gameScene = Node.CurrentScene as DominoGameScene;
			if (gameScene != null && gameScene.IsLocalPlayerTurn()) {
				Hand.TileTouchEnded (this, true);
			}
		}
	}
	
	public override void OnTouchMoved(InputData input)
	{
		// A drag needs the button's Selected state, an enabled tile and isUsable. Otherwise the
		// base class handles the move.
		if (Selected && !Disabled && isUsable) {
			lastMove = input;
			isMoving = true;
			MoveEventInside = true;

			// If the hand's current tile is a different one, this tile is first reported to the
			// hand as touched.
			if (Hand.CurrentTile != this) {
				Hand.TileTouchEnded (this, true);
			}

			// Each move event starts a new 0.1 s move toward the latest touch position.
			RunAction (new NodeActionMoveTo (0.1f, lastMove.TouchPos, true));
		} else {
			base.OnTouchMoved (input);
		}
	}

	public override bool ContainsPoint (Vector2 point)
	{
		// Accepts any point during a drag, so the touch stays with this tile.
		if (isMoving) {
			return true;
		}

		return base.ContainsPoint (point);
	}

	#endregion

	/// <summary>
	/// The upper four bits give A and the lower four give B. For example, 0x53 gives A = 5 and B =
	/// 3.
	/// </summary>
	public void SetValues(byte value)
	{
		Id = value;
		SetValues ((value>>4), (value&0xF));
	}

	public void SetValues(int a, int b)
	{
		// Each side is passed through Clamp(0, 9) before the redraw.
		Values.A = a.Clamp (0, 9);
		Values.B = b.Clamp (0, 9);
		
		RefreshVisuals ();
	}

	/// <summary>
	/// Shows the back sprite and zero pips on both sides when Front is false.
	/// </summary>
	private void RefreshVisuals()
	{
		SetSprite (Front ? "tile" : "tile-back");
		
		RefreshSideVisuals (SideA, Front ? Values.A : 0);
		RefreshSideVisuals (SideB, Front ? Values.B : 0);
	}

	/// <summary>
	/// Odd values start at child 0 and even values at child 1, then value children are shown. For
	/// example, 3 shows children 0 to 2, 4 shows 1 to 4, and 0 shows none. Each side needs at least
	/// value + start children.
	/// </summary>
	private static void RefreshSideVisuals(Transform side, int value)
	{
		int start = (1 - value % 2); // 0 = no pips, 1 = pips at 1, 2 = pips at 2, 3 = pips at 1, ...
		
		for (int i = 0; i < side.childCount; i++) 
		{
			side.GetChild (i).gameObject.SetActive (start <= i && i < value + start);
		}
	}

	public bool IsDouble()
	{
		return Values.A == Values.B;
	}

	/// <summary>
	/// Does nothing if the tile is already in the requested state. Otherwise it stops the previous
	/// select move and any order animation, then moves to the current local position with y set to
	/// half the bounds' extents.y (for example, height 2 gives y 0.5) or to 0.
	/// </summary>
	public void Select(bool select, bool animate = true)
	{
		if (SelectedInHand != select) {
			SelectedInHand = select;
		
			if(selectTileAction != null){
				StopAction (selectTileAction);
			}

			StopOrderAnimation ();
			
			Vector3 localPosition = transform.localPosition;
			localPosition.y = SelectedInHand ? GetBounds().extents.y * 0.5f : 0;
			
			selectTileAction = new NodeActionMoveToAxis (0.2f, localPosition, false, true, false);
			RunAction (selectTileAction);

		}
	}

    /// <summary>
    /// Clears the button selection and the drag flag, and stops the select and order animations.
    /// </summary>
    public void PreThrow()
    {
		Selected = false;
		isMoving = false;

		if(selectTileAction != null){
			StopAction (selectTileAction);
		}

        StopOrderAnimation (); 
    }

	public void StopOrderAnimation()
	{
		// Stops NodeActionParallel actions tagged "OrderAnimation", which is the tag
		// PlayOrderAnimation applies.
		StopAction<NodeActionParallel> (null, "OrderAnimation");
	}

	/// <summary>
	/// Stops any earlier tagged animation, then tags and runs the new one so a later stop can find
	/// it.
	/// </summary>
	public void PlayOrderAnimation(NodeAction animation)
	{
		StopOrderAnimation ();
		RunAction (animation.SetTag("OrderAnimation"));
	}

	/// <summary>
	/// Always deselects first. The notification to child groups carries the stored
	/// originalOrderInLayer rather than value, so a call without overrideOriginal reports the older
	/// base order.
	/// </summary>
	public void SetOrderInLayer(int value, bool overrideOriginal = false)
	{
		Select (false, true);

		if (overrideOriginal) {
			originalOrderInLayer = value;
		}

		gameObject.SetSortingOrder (value);

		GetComponent<WidgetGroup>().Map(group => group.OnGroupOrderInLayerChangedNotification(originalOrderInLayer, 1, WidgetGroup.OrderProgationMode.Increment));
	}

	/// <summary>
	/// Acts only on a change of state. Usable fades alpha to 1 and unusable to 0.7 over 0.2 s, and
	/// the "SpriteArrow" child is shown or hidden to match.
	/// </summary>
	public void ShowUsableFeedback(bool usable){
		if (isUsable != usable) {
			isUsable = usable;

			if (isUsable) {
				if(usableTileAction != null){
					StopAction (usableTileAction);
				}
				usableTileAction = new NodeActionAlphaTo (0.2f, 1f);
			} else {
				if(usableTileAction != null){
					StopAction (usableTileAction);
				}
				usableTileAction = new NodeActionAlphaTo (0.2f, 0.7f);
			}

            GetChildSprite("SpriteArrow").gameObject.SetActive(usable);

            RunAction (usableTileAction);
		}
	}

	/// <summary>
	/// Unconditional, unlike ShowUsableFeedback: clears usable, fades back to full alpha and hides
	/// the arrow even if the tile was already unusable.
	/// </summary>
	public void ResetUsableFeedback(){
		isUsable = false;

		if(usableTileAction != null){
			StopAction (usableTileAction);
		}

		usableTileAction = new NodeActionAlphaTo (0.2f, 1f);
		RunAction (usableTileAction);

        GetChildSprite("SpriteArrow").gameObject.SetActive(false);
    }
	
	/// <summary>
	/// Right maps to -90, Down to 180 and Left to 90. Up, None and any other value keep z at 0.
	/// Only the z angle depends on orientation.
	/// </summary>
	public Quaternion GetRotation(Orientation orientation)
	{
		int zRotation = 0;
		
		switch (orientation) {
		case Orientation.Right:
			zRotation = -90;
			break;
		case Orientation.Down:
			zRotation = 180;
			break;
		case Orientation.Left:
			zRotation = 90;
			break;
		}

		return Quaternion.Euler (transform.rotation.x, transform.rotation.y, zRotation);
	}
	
	public void Rotate(Orientation orientation)
	{
		transform.rotation = GetRotation (orientation);

		TileOrientation = orientation;
	}
	
	/// <summary>
	/// None counts as neither vertical nor horizontal.
	/// </summary>
	public bool IsVerticalTile()
	{
		return TileOrientation == Orientation.Up || TileOrientation == Orientation.Down;
	}

	public bool IsHorizontalTile()
	{
		return TileOrientation == Orientation.Left || TileOrientation == Orientation.Right;
	}
	
	/// <summary>
	/// Shifts the zone by the tile's orientation: Left adds 1 step, Down 2 and Right 3, while Up
	/// and None leave it as it is. For example, a tile facing Left with zone Up (1) looks up the
	/// Right side (2).
	/// </summary>
	public Transform GetJoint(Orientation zone, bool doubleJoint, Orientation sideOrientation)
	{
		int zoneValue = (int) zone;
		int destZone = 0;
		
		switch (TileOrientation) {
		case Orientation.Up:
			destZone = zoneValue;
			break;
		case Orientation.Left:
			destZone = RotateZone(zoneValue, 1);
			break;
		case Orientation.Down:
			destZone = RotateZone(zoneValue, 2);
			break;
		case Orientation.Right:
			destZone = RotateZone(zoneValue, 3);
			break;
		default:
			destZone = zoneValue;
			break;
		}
		
		return GetTransformJoint (destZone, doubleJoint, sideOrientation);
	}

	/// <summary>
	/// Builds a child name: the side name, then "-" and the sideOrientation name if one is given,
	/// or "-Double" for a double joint. For example, Down with Left gives "Bottom-Left". None or
	/// any other value keeps "Top".
	/// </summary>
	private Transform GetTransformJoint(Orientation orientation, bool doubleJoint, Orientation sideOrientation)
	{
		var name = "Top";		
		switch (orientation) {
		case Orientation.Up:
			name = "Top";
			break;
		case Orientation.Right:
			name = "Right";
			break;
		case Orientation.Down:
			name = "Bottom";
			break;
		case Orientation.Left:
			name = "Left";
			break;
		}
		if (sideOrientation != Orientation.None)
			name += "-" + sideOrientation;
        else if (doubleJoint)
            name += "-Double";

		return GetChildTransform (name);
	}
	
	/// <summary>
	/// Casts the int unchecked. RotateZone keeps its results in 1 to 4 for zones 1 to 4 and 0 to 3
	/// steps.
	/// </summary>
	private Transform GetTransformJoint(int value, bool doubleJoint, Orientation sideOrientation)
	{
		return GetTransformJoint ((Orientation)value, doubleJoint, sideOrientation);
	}
	
	private static int RotateZone(int zone, int steps)
	{
		// Wraps past 4 back to 1; for example, 4 + 3 = 7 becomes 3. This holds for zones 1..4 and
		// steps of 0..3.
		int result = zone + steps;
		return (result < 5 ? result : result-4) ;
	}

#region Comparisons

    /// <summary>
    /// Orders by Id ascending. It never returns 0: equal Ids give -1 and null gives 1.
    /// </summary>
    public int CompareTo(DominoTile otherTile)
	{
		if(otherTile == null || Id > otherTile.Id)
			return 1;
		return -1;
	}

	/// <summary>
	/// Orders by Id descending. Equal Ids give -1 and null gives 1.
	/// </summary>
	public int ReverseCompareTo(DominoTile otherTile)
	{
		if(otherTile == null || Id < otherTile.Id)
			return 1;
		return -1;
	}

    /// <summary>
    /// Requires the exact same runtime type and the same Id. Values are not compared.
    /// </summary>
    public bool IsSameTile(object o)
	{
		if (o == null || o.GetType() != GetType ()) {
			return false;
		} else {
			DominoTile tile = (DominoTile) o;
			return tile.Id == Id;
		}
	}

#endregion

	/// <summary>
	/// For example, Id 83 with values 5 and 3 prints "Values: [5|3]".
	/// </summary>
	public override string ToString ()
	{
		return string.Format ("[Id: {0}, Values: {1}, Placed: {2}, SelectedInHand: {3} TileOrientation: {4}]",
                              Id, "[" + Values.A + "|" + Values.B + "]", Placed, SelectedInHand, TileOrientation);
	}

	/// <summary>
	/// The empty body skips the base implementation, which is never called.
	/// </summary>
	public override void UpdateState ()
	{
		//do nothing
	}
}
