/*
 * Each frame, a left click inside the GUI texture's screen rect invokes the method named
 * HandleButton followed by the index; index 1 spawns the prefab at a random point within ±500 and
 * adds 46 to the counter text.
 */
using UnityEngine;

public class ProgrammableButton : MonoBehaviour
{
    [SerializeField]
    private int index;

    [SerializeField]
    private Transform prefab;

    [SerializeField]
    private Transform prefabParent;

    [SerializeField]
    private GUIText soulMeter;

    public int Index { get { return index; } }

    private void HandleButton1()
    {
        prefab.InstantiatePrefab<Transform>(prefabParent, new Vector3(Random.Range(-500f, 500f), Random.Range(-500f, 500f), 0));
        // int.Parse throws if the text is not an integer.
        soulMeter.text = (int.Parse(soulMeter.text) + 46).ToString();
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (guiTexture.GetScreenRect().Contains(Input.mousePosition))
                Invoke("HandleButton" + index, 0);
        }
    }
}
