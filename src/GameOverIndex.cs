using UnityEngine;
using LibExtensions;

[System.Serializable]
public class GameOverIndex : Index 
{
	private Camera guiCamera;

	/// <summary>
	/// The GUI camera must be cached before base.Initialize, which calls InitializeToggleButton,
	/// and that reads it.
	/// </summary>
	public override void Initialize(Menu menu)
	{
		guiCamera = MasterSceneController.Instance.GUIData.GUICamera;
		base.Initialize(menu);
	}

	protected override void InitializeToggleButton()
	{
		// Example: button 1 above the pivot, orthographic size 5 and GUI camera at y 10 give y =
		// -6 + 10 = 4.
		float yOffset = ToggleButton.position.y - PositionPivot.position.y;
		yOffset += guiCamera.orthographicSize;

		ToggleButton.SetY(-yOffset + guiCamera.transform.position.y);
	}
}
