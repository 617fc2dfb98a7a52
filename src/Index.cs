/*
 * Drives a slide-out index panel for a menu. Initialize stores the menu whose coroutines run the
 * slides and places the toggle button. It also works out the hidden, visible and off-screen
 * positions. SetVisible slides the button toward the visible or hidden spot, scrolls the
 * background texture to match and plays an open or close sound. ClickButton keeps at most one
 * index button clicked, and clicking that same button again clears it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LibExtensions;

[System.Serializable]
public class Index 
{
	private Menu menu;

	[SerializeField]
	private Transform toggleButton;

	[SerializeField]
	private Transform positionPivot;

	[SerializeField]
	private List<Button> indexButtons;

	[SerializeField]
	private Transform background;

	private Vector3 hiddenPosition;
	
	private Vector3 visiblePosition;

	private Vector3 offScreenPosition;

	private Button currentButton;

	private bool visible;

	private IEnumerator slide;

	private IEnumerator backgroundSlide;

	#region Properties

	protected Transform ToggleButton
	{
		get
		{
			return toggleButton;
		}
	}

	protected Transform PositionPivot
	{
		get
		{
			return positionPivot;
		}
	}

	#endregion

	public bool ContainsButton(Button button)
	{
		return indexButtons.Contains(button);
	}

	public virtual void Initialize(Menu menu)
	{
		currentButton = null;

		this.menu = menu;
		visible = false;
		InitializeToggleButton();
	}

	public void ClickButton(Button button)
	{
		if(currentButton == button)
		{
			currentButton.SetClicked(false);
			currentButton = null;
		}
		else
		{
			if(currentButton != null)
			{
				currentButton.SetClicked(false);
			}

			button.SetClicked(true);
			currentButton = button;
		}
	}

	protected virtual void InitializeToggleButton()
	{
		// The button is pinned relative to the top of the camera view. The three positions are
		// copied from it; visible mirrors its y about zero, and off-screen sits one button height
		// above the top edge.
		toggleButton.SetY(toggleButton.position.y - positionPivot.position.y + Camera.main.orthographicSize);

		visiblePosition = hiddenPosition = offScreenPosition = toggleButton.position;

		visiblePosition.y = -toggleButton.position.y;
		offScreenPosition.y = Camera.main.orthographicSize + toggleButton.renderer.bounds.size.y;
	}

	public IEnumerator SlideOffscreen()
	{
		yield return Slide(offScreenPosition);
	}

	public IEnumerator SlideOnscreen()
	{
		// With no menu there is nothing to run the coroutine on, so the slide is skipped.
		if(menu == null)
		{
			yield break;
		}
		
		yield return Slide(hiddenPosition);
	}

	// Stops the slides still running first, so the last one asked for wins and ends where it was sent.
	private Coroutine Slide(Vector3 targetPosition)
	{
		if(slide != null)
			menu.StopCoroutine(slide);
		if(backgroundSlide != null)
			menu.StopCoroutine(backgroundSlide);

		slide = Utils.Slide(toggleButton, targetPosition, 5.0f, 3.0f);
		return menu.StartCoroutine(slide);
	}

	/// <summary>
	/// Scrolls the background's texture offset by the share of its height the button has covered,
	/// instead of moving the background. It runs every frame until the button is within 3 units of
	/// the target. Example: height 10 with the button 4 from the target while showing gives an
	/// offset of 0.6 and 4 still to go.
	/// </summary>
	private IEnumerator SlideWithoutMoving(Vector3 targetPosition, bool showing = true)
	{
		Material material = background.renderer.material;
		float meshHeight = background.renderer.bounds.size.y;
		float distance = 0.0f;
		float remainingDistance = 0.0f;

		do
		{
			if(showing)
			{
				distance = meshHeight - Vector3.Distance(toggleButton.position, targetPosition);
				remainingDistance = meshHeight - distance;
			}
			else
			{
				distance = Vector3.Distance(toggleButton.position, targetPosition);
				remainingDistance = distance;
			}

			Vector2 offset = material.mainTextureOffset;
			offset.y = distance / meshHeight;

			material.mainTextureOffset = offset;
			yield return null;
		}
		while(remainingDistance > 3.0f);
	}

	public void SetVisible(bool visible)
	{
		Vector3 targetPosition = visible ? visiblePosition : hiddenPosition;

		// Slide also stops the previous background scroll, so only the one started below drives
		// the texture.
		Slide(targetPosition);

		backgroundSlide = SlideWithoutMoving(targetPosition, visible);
		menu.StartCoroutine(backgroundSlide);

		// A clicked button is cleared on both opening and closing.
		if(currentButton != null)
		{
			currentButton.SetClicked(false);
			currentButton = null;
		}

		this.visible = visible;
		Singleton<SoundManager>.Instance.Play(visible ? AudioType.IndexOpen : AudioType.IndexClose, 1.0f);
	}

	/// <summary>
	/// Returns the new state, true when the index is now open.
	/// </summary>
	public bool Toggle()
	{
		SetVisible(!visible);
		return visible;
	}
}
