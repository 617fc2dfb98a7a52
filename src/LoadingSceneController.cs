/*
 * Drives the loading scene. Start registers the loading root, then runs two coroutines side by
 * side. LoadScenes loads each listed scene and raises maximumProgress by one share per scene. Each
 * frame, IncreaseBar eases the bar toward that ceiling. When loading ends the ceiling becomes 1,
 * so the bar loop finishes, and if a menu controller exists the intro plays and the menu
 * activates.
 */
using UnityEngine;
using System.Collections;

public class LoadingSceneController : SceneController {

	[SerializeField] private SceneType[] scenes;

	[SerializeField] private Transform loadBar;
	[SerializeField] private float multiplier = 0.3f;
	private float maximumProgress;

	public override void Deactivate() {
		 base.Deactivate();

		 GL.Clear(true, true, Color.black);
		 Destroy(gameObject);
	}

	#region private methods

	private IEnumerator IncreaseBar() {
		float t = 0;
		float progress = 0;

		while (progress < 1) {
			t += multiplier * Time.deltaTime;
			// Progress can only reach 1, and end the loop, once LoadScenes has set maximumProgress
			// to 1.
			progress = Mathf.Lerp(0, maximumProgress, t);

			loadBar.SetLocalScaleX(progress);
			loadBar.SetLocalX((loadBar.renderer.bounds.size.x) / 2);

			yield return null;
		}  

		if (SceneManager.Instance.ContainsSceneController(SceneType.Menu)) {
      ResourceManager.PlayMovie("intro.mp4");
      yield return new WaitForSeconds(1);
      Singleton<SocialController>.Instance.Authenticate();

      SceneManager.Activate(SceneType.Menu);
		}
	}

	private IEnumerator LoadScenes() {
		TextAsset textAsset = Resources.Load<TextAsset>("Scenes");
		int total;

		if (textAsset == null) {
			total = scenes.Length;
		}

		else {
			string[] segmentScenes = textAsset.text.ToLineArray();

			int first = int.Parse(segmentScenes[0]);
			int last = int.Parse(segmentScenes[1]);

			// For a Scenes asset listing 3 and 7 with 4 serialized scenes, total is (7-3)+4+1 = 9,
			// so each scene adds 0.9/9 = 0.1 to the ceiling.
			total = (last - first) + scenes.Length + 1;
		}

		float progressIncrement = 0.9f / total;

		foreach (SceneType scene in scenes) {
      maximumProgress += progressIncrement;
			yield return StartCoroutine(SceneManager.Load(scene));
      yield return null;
		}

		maximumProgress = 1;
		multiplier = 1;

		Application.backgroundLoadingPriority = ThreadPriority.Low;
	}

	#endregion

	#region unity

	protected override void Start() {
		base.Start();

		Application.backgroundLoadingPriority = ThreadPriority.High;

		StartCoroutine(IncreaseBar());

		SceneController controller = GameObject.Find("Loading Root").GetComponent<SceneController>();
		SceneManager.AddSceneController(SceneType.Loading, controller);

		StartCoroutine(LoadScenes());
	}

	#endregion
}
