/*
 * Shows the power-up's text sprite and plays the power-up sound on collection.
 */
using UnityEngine;

public class PowerUpCollection : MonoBehaviour
{
	[SerializeField] private SpriteRenderer textRenderer;

	public void Initialize(PowerUp powerUp)
	{
		textRenderer.sprite = powerUp.TextSprite;
		Singleton<SoundManager>.Instance.Play(AudioType.PowerUp, 1f);
	}
}
