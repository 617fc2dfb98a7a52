using UnityEngine;

/**
* ApplicationInitialization handles application setup at the start of execution 
*/
public class ApplicationInitialization : MonoBehaviour
{

	void Awake()
	{
		Application.targetFrameRate = Settings.TargetFrameRate;

		// Read in Awake, before any Update code can change Time.timeScale.
		Settings.DefaultTimeScale = Time.timeScale;
	}
}
