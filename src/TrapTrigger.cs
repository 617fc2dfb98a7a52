/*
 * On entering the trigger, one random enemy is activated and two calls start repeating every 0.1
 * s: one places the warning at a height taken from the first enemy, and the other toggles the
 * warning's visibility. The blinking stops once the warning is hidden and either the camera is
 * within 1500 units of that enemy or the player is dead.
 */
using UnityEngine;

/// <summary>
/// Controls the state of enemies and makes the warning blink at the enemy's height.
/// </summary>
public class TrapTrigger : MonoBehaviour
{
    [SerializeField]
    private GameObject[] enemies;

    [SerializeField]
    private GUITexture warning;

    /// <summary>
    /// This is refreshed by SetWarningPosition and read by ShowWarning to decide when the blinking
    /// ends.
    /// </summary>
    private float distance;

    private void OnTriggerEnter()
    {
        InvokeRepeating("SetWarningPosition", 0.1f, 0.1f);
        InvokeRepeating("ShowWarning", 0.1f, 0.1f);
        int index = EnemyGenerator();
        if (enemies[index].name == "angel girl")
        {
            foreach (GameObject enemy in enemies)
            {
                if (enemy.name != "angel girl")
                {
                    enemy.SetActive(false);
                }
            }
        }

        enemies[index].SetActive(true);
    }

    private int EnemyGenerator()
    {
        return Random.Range(0, enemies.Length);
    }

    private void ShowWarning()
    {
        warning.enabled = !warning.enabled;
        // CancelInvoke stops both repeating calls, and checking that the warning is disabled means
        // the blinking always ends in the hidden state.
        if ((distance < 1500 && !warning.enabled) || (PlayerFlags.Dead && !warning.enabled))
            CancelInvoke();
    }

    private void SetWarningPosition()
    {
        distance = Vector3.Distance(Camera.main.transform.position, enemies[0].transform.position);
        float enemyPosX = (enemies[0].transform.position.x - distance);
        float y = Camera.main.WorldToViewportPoint(new Vector3(enemyPosX, enemies[0].transform.position.y, enemies[0].transform.position.z)).y;
        // Clamping the viewport height to between 0.1 and 0.9 keeps the warning on screen.
        warning.transform.position = new Vector3(warning.transform.position.x, Mathf.Clamp(y, 0.1f, 0.9f), warning.transform.position.z);
    }
}
