/// <summary>
/// Two view modes with explicit values 1 and 2, so the default zero matches neither.
/// </summary>
public enum TrialpayViewMode : int {
	Fullscreen = 1, 
	Popup = 2
}
