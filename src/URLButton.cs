/*
 * Opens the configured url through Application.OpenURL whenever OpenURL is called.
 */
using UnityEngine;

public class URLButton : MonoBehaviour
{
    [SerializeField]
    private string url = "https://studio.example/page";

    public void OpenURL()
    {
        Application.OpenURL(url);
    }
}
