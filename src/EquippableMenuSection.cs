/*
 * Holds the equippable list items and refreshes each one's button on Start and whenever
 * ManualUpdate is called.
 */
using UnityEngine;

public class EquippableMenuSection : SliderMenuSection 
{
	[SerializeField]
	private EquippableListItem[] items;

	#region MonoBehaviour

	protected override void Start()
	{
		base.Start();
		ManualUpdate();
	}

	#endregion

	public override void ManualUpdate()
	{
		foreach(EquippableListItem equippableItem in items)
		{
			equippableItem.ManualUpdate();
		}
	}

	public override void SetVisible(bool visible)
	{
		base.SetVisible(visible);

		if(visible)
		{
		}
	}
}
