/*
 * Slides a panel of menu sections between an off-screen x and its mirror position on-screen,
 * tracking one current section by type. Initialize must run first: it parks the panel just past
 * the camera's left edge, derives both x positions from there and indexes the sections.
 * ToggleSection then shows, hides or switches sections, running each slide as a coroutine on the
 * owning Menu.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class MenuSectionPane
{
	[SerializeField]
	private Transform sectionTire;

	[SerializeField]
	private List<MenuSection> sections;

	[SerializeField]
	private float visibleX = 1080f;

	[SerializeField]
	private float slideMultiplier = 3f;

	private Dictionary<MenuSectionType, MenuSection> sectionsByType;
	private Menu menu;
	private float hiddenX;

	public MenuSectionType CurrentSection
	{
		get;
		private set;
	}

	public void Hide()
	{
		if (CurrentSection == MenuSectionType.None)
			return;

		sectionsByType[CurrentSection].SetVisible(false);
		CurrentSection = MenuSectionType.None;

		Vector3 position = sectionTire.position;
		position.x = hiddenX;

		menu.StartCoroutine(Utils.Slide(sectionTire, position, slideMultiplier, 3));

		menu.OnSectionPaneHidden();
	}

	public void Initialize(Menu menu)
	{
		this.menu = menu;
		CurrentSection = MenuSectionType.None;

		// Setting the panel's centre half its width left of the camera's left edge hides it fully,
		// and visibleX becomes the mirror of that x, replacing the serialized value.
		sectionTire.SetX(-Camera.main.orthographicSize * Camera.main.aspect - sectionTire.renderer.bounds.size.x * 0.5f);
		hiddenX = sectionTire.position.x;
		visibleX = -hiddenX;
		InitializeSections();
	}

	private void InitializeSections()
	{	
		sectionsByType = new Dictionary<MenuSectionType, MenuSection>(sections.Count);

		for (int i = 0; i < sections.Count; i++)
		{
			// Dictionary.Add throws on a repeated type, so each section needs its own Type.
			sectionsByType.Add(sections[i].Type, sections[i]);
		}
	}

	private IEnumerator Show(MenuSectionType type)
	{
		CurrentSection = type;
		Vector3 destination = sectionTire.position;
		destination.x = visibleX;
		// The section becomes visible only after the slide finishes.
		yield return menu.StartCoroutine(Utils.Slide(sectionTire, destination, slideMultiplier, 3));
		sectionsByType[type].SetVisible(true);
	}

	public void ToggleSection(MenuSectionType type)
	{
		// Cancels any slide still running so it cannot move the panel alongside the new one.
		menu.StopAllCoroutines();

		if (CurrentSection == MenuSectionType.None)
			menu.StartCoroutine(Show(type));
		else if (CurrentSection == type)
		{
			Hide();
		}
		else
		{
			// Slides on as well, in case the slide of the last section was stopped short.
			sectionsByType[CurrentSection].SetVisible(false);
			menu.StartCoroutine(Show(type));
		}
	}

	public void UpdateSections()
	{
		for (int i = 0; i < sections.Count; i++)
		{
			sections[i].ManualUpdate();
		}
	}
}
