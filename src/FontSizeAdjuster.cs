/*
 * Scales the font size by screen height over the reference height, truncating to an int.
 */
using UnityEngine;

public class FontSizeAdjuster : MonoBehaviour
{
    private void Awake()
    {
        guiText.fontSize = (int)(Screen.height / Settings.ScreenSizeReference.y * guiText.fontSize);
    }
}
