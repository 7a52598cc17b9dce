/// <summary>
/// Transition edges: None is 0, then Top, Left, Bottom and Right are 1 to 4.
/// </summary>
public enum UniWebViewTransitionEdge : int {
	None = 0,
	Top = 1,
	Left = 2,
	Bottom = 3,
	Right = 4
}
