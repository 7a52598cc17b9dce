/// <summary>
/// Two orientations, Portrait 0 and LandScape 1, so the default value is Portrait.
/// </summary>
public enum UniWebViewOrientation : int {
	Portrait = 0,
	LandScape = 1
}
