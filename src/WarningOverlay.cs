/*
 * Blinks the required mesh renderer on and off, using inspector defaults or given values; each
 * flicker shows it for half the period then hides it, leaving it hidden.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof (MeshRenderer))]
public class WarningOverlay : MonoBehaviour
{
	private MeshRenderer meshRenderer;
	
	[SerializeField]
	private float flickerSpeed = 0.1f;
	
	[SerializeField]
	private int numberOfFlickers = 3;

	void Awake()
	{
		meshRenderer = GetComponent<MeshRenderer>();
	}

	public IEnumerator Flicker()
	{
		yield return StartCoroutine( Flicker(flickerSpeed, numberOfFlickers) );
	}

	/// <summary>
	/// With flickerSpeed 0.1 and 3 flickers this takes 0.3 seconds; zero flickers leaves the
	/// renderer untouched.
	/// </summary>
	public IEnumerator Flicker(float flickerSpeed, int numberOfFlickers)
	{		
		for (int i=0; i<numberOfFlickers; i++)
		{
			meshRenderer.enabled = true;
			
			yield return new WaitForSeconds(flickerSpeed/2);	

			meshRenderer.enabled = false;

			yield return new WaitForSeconds(flickerSpeed/2);
		}
	}
}
