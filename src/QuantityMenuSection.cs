/*
 * Slider section whose items refresh their owned quantities on Start and on each ManualUpdate
 * call.
 */
using UnityEngine;

public class QuantityMenuSection : SliderMenuSection
{
	[SerializeField]
	private QuantityListItem[] items;

	public override void ManualUpdate()
	{
		for (int i = 0; i < items.Length; i++)
		{
			items[i].ManualUpdate();
		}
	}

	public override void SetVisible(bool visible)
	{
		base.SetVisible(visible);

		if (visible)
		{

		}
	}

	protected override void Start()
	{
		base.Start();
		ManualUpdate();
	}
}
