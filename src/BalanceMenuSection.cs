/*
 * Shows the currency balance in a text mesh: it subscribes to balance-change events on Start,
 * unsubscribes on destroy, and rereads the stored balance each time the section is made visible.
 */
using UnityEngine;
using Soomla;

public class BalanceMenuSection : MenuSection 
{
	[SerializeField]
	private TextMesh balance;

	#region MonoBehaviour

	protected override void Start()
	{
		Events.OnCurrencyBalanceChanged += OnCurrencyBalanceChanged;
	}

	private void OnDestroy()
	{
		Events.OnCurrencyBalanceChanged -= OnCurrencyBalanceChanged;
	}

	private void OnCurrencyBalanceChanged(VirtualCurrency currency, int balance, int amountAdded)
	{
		// The event's balance parameter hides the field, so this.balance is needed to reach the
		// TextMesh.
		this.balance.text = balance.ToString();
	}

	#endregion

	public override void SetVisible(bool visible)
	{
		base.SetVisible(visible);

		if(visible)
		{
			balance.text = LocalStoreInfo.CurrencyBalance.ToString();
		}
	}
}
