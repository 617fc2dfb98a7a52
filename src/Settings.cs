/*
 * Holds shared display and frame-rate constants, plus a helper that measures how wide the main
 * camera is compared with the 16:9 reference ratio.
 */
using UnityEngine;

public static class Settings
{
	public static readonly float AspectRatioReference = 1.777778f;
	public static readonly float OrthographicSizeReference = 320f;
	public static readonly Vector2 ScreenSizeReference = new Vector2(1136f, 640f);
	public static readonly int TargetFrameRate = 60;
	public static readonly string FacebookURL = "http://www.facebook.com/ExampleGamePage";
	public static float DefaultTimeScale = 0f;

	/// <summary>
	/// For example, a 4:3 camera gives 1.3333 / 1.777778 = 0.75, and values below 1 mean a narrower
	/// view than the reference.
	/// </summary>
	public static float RelativeAspectRatio
	{
		get
		{
			return Camera.main.aspect / AspectRatioReference;
		}
	}
}
