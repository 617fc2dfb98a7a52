/*
 * Shows an on-screen message drawn twice, as solid and outline text, with an optional animated
 * sprite that LateUpdate keeps at a viewport point. SetText replaces any message in progress and
 * can start a fade. The fade waits a delay, lowers opacity over about a second, then clears the
 * text and hides the sprite. Start caches the main camera used to place the sprite.
 */
using UnityEngine;
using System.Collections;
using LibExtensions;
using SmoothMoves;

public class ScreenText : MonoBehaviour 
{
	[SerializeField]
	private GUIText solid;

	[SerializeField]
	private GUIText outline;

	private Vector3 texturePosition;

	private Transform textureTransform;

	private Camera mainCamera;
	
	private float fadeDelay;

	private Material solidMaterial;
	
	private Material outlineMaterial;

	private Material spriteMaterial;

	#region MonoBehaviour

	private void Awake()
	{
		// The default viewport point is used until SetText supplies one.
		texturePosition = new Vector3(0.5f, 0.4f, 0.0f);
		solidMaterial = solid.font.material;
		outlineMaterial = outline.font.material;
		ResetOpacity();
	}

	private IEnumerator Fade()
	{
		float elapsed = 0.0f;
		ResetOpacity();

		yield return new WaitForSeconds(fadeDelay);

		float currentOpacity;

		do
		{
			// Opacity falls with real elapsed time, so the fade lasts about one second at any
			// frame rate. The loop exits after the frame that sets zero or below.
			currentOpacity = 1.0f - elapsed;

			solidMaterial.SetOpacity(currentOpacity);
			outlineMaterial.SetOpacity(currentOpacity);

			if(spriteMaterial != null)
			{
				spriteMaterial.SetOpacity(currentOpacity);
			}

			elapsed += Time.deltaTime;

			yield return null;

		}while(currentOpacity > 0.0f);

		solid.text = string.Empty;
		outline.text = string.Empty;

		HideSprite();
	}

	private void HideSprite()
	{
		if(textureTransform != null)
		{
			textureTransform.renderer.enabled = false;
			textureTransform = null;
		}
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
	
	private void LateUpdate()
	{
		if(textureTransform != null)
		{
			Vector3 positionXYZ = mainCamera.ViewportToWorldPoint(texturePosition);
			// Depth is forced to -150 whatever the camera's depth.
			positionXYZ.z = -150;

			textureTransform.position = positionXYZ;
		}
	}

	#endregion

	private void ResetOpacity()
	{
		solidMaterial.SetOpacity(1.0f);
		outlineMaterial.SetOpacity(1.0f);
	}

	private void SetSprite(Animator animator, SpriteAnimationType animationType, SpriteRenderer renderer)
	{
		textureTransform = renderer.transform;
		spriteMaterial = renderer.material;
		
		renderer.material.SetOpacity(1.0f);
		renderer.enabled = true;
		animator.Play(animationType.GetValue(), 0, 0.0f);		
	}

	public void SetText(string text, Vector3 viewportPosition, Animator animator = null, SpriteAnimationType animationType = SpriteAnimationType.None,
		SpriteRenderer spriteRenderer = null, bool fade = true, float fadeDelay = 0.0f)
	{
		// Stops a running fade so it can't clear or dim the new text.
		StopAllCoroutines();

		if(!gameObject.activeSelf)
		{
			gameObject.SetActive(true);
		}

		solid.text = text;
		outline.text = text;

		// The last message's sprite goes with it, as its stopped fade would have hidden it.
		HideSprite();

		if(animator == null)
		{
			spriteMaterial = null;
		}
		else
		{
			SetSprite(animator, animationType, spriteRenderer); 
		}

		if(fade)
		{
			this.fadeDelay = fadeDelay;
			StartCoroutine("Fade");
		}

		// From the next LateUpdate the sprite follows this point.
		texturePosition = viewportPosition;
	}

	private void Start()
	{
		mainCamera = MasterSceneController.Instance.MainSceneCamera;
	}
}
