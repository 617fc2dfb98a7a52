using System;
using System.Collections;
using UnityEngine;

/* This script fades things in and out, it can be used to fade gui textures or change the material's alpha
 * 
 * Instructions - call the AlphaFade() coroutine on this object with your desired parameters
 */

public class Fade : Singleton<Fade> 
{
	/// <summary>
	/// Selects the curve Ease applies to t; InOut, and any value not matched there, goes through
	/// Mathf.SmoothStep.
	/// </summary>
	public enum EaseType
	{
		None,
		In,
		Out,
		InOut,
	}
	
	// the AlphaFade coroutine will fade the given object to the desired alpha by the specified amount of time;
	// a callback method that returns void can be passed in and will be invoked when the fade is complete;
	// the coroutine can also be yielded if you need to wait for the fade to finish before continuing
	public IEnumerator AlphaFade(object objectToFade, float startAlpha, float endAlpha, float fadeDuration, Action onFadeFinish = null)
	{
		// Chains into the eased overload with EaseType.None, so t is applied linearly.
		yield return StartCoroutine(AlphaFade(objectToFade, startAlpha, endAlpha, fadeDuration, EaseType.None, onFadeFinish));
	}
	
	/// <summary>
	/// Only a GUITexture or a Material is accepted; anything else logs an error and ends the
	/// coroutine at once.
	/// </summary>
	public IEnumerator AlphaFade(object objectToFade, float startAlpha, float endAlpha, float timer, EaseType easeType, Action onFadeFinish = null)
	{
		// check if the object is a GUITexture or a Material	
   		if (!CheckType(objectToFade))
			yield break;
	
		float t = 0; 
		Type objectType = objectToFade.GetType();

		while ( t < 1 )
		{
			// t goes from 0 to 1 over timer seconds; with timer 2 and a 0.02 s frame it gains 0.01
			// per frame, about 100 frames.
			t += Time.deltaTime * (1 / timer);
			
			if (objectType == typeof(GUITexture))
			{
				// if we are fading in a GUITexture, do this
				GUITexture guiTextureObject = objectToFade as GUITexture;
				Color newColor = new Color(guiTextureObject.color.r, guiTextureObject.color.g, guiTextureObject.color.b, guiTextureObject.color.a);
				// GUITexture treats 0.5 as its neutral value, so alpha is halved: an endAlpha of 1
				// lands on 0.5.
				newColor.a =Mathf.Lerp(startAlpha, endAlpha, Ease(t, easeType))*0.5f;
				
				guiTextureObject.color = newColor;
				
			}
			else 
			{
				// if we are fading in a Material, do this
				Material materialObject = objectToFade as Material;
				Color newColor = materialObject.color; 
				// Mathf.Lerp clamps t, so an overshoot on the last frame still ends at endAlpha.
				newColor.a = Mathf.Lerp(startAlpha, endAlpha, Ease(t, easeType)); 
				
				materialObject.color = newColor;
			}
			
			yield return null;
		}
		
		// invoke this fade's own callback, so fades running at once keep theirs
		if (onFadeFinish != null)
			onFadeFinish();
	}
	
	// ColorFade coroutine will fade the given object to the desired color by the specified amount of time;
	// a callback method that returns void can be passed in and will be invoked when the fade is complete;  
	// the coroutine can also be yielded if you need to wait for the fade to finish before continuing 
	public IEnumerator ColorFade(object objectToFade, Color startColor, Color endcolor, float timer, Action onFadeFinish = null)
	{
		yield return StartCoroutine(ColorFade(objectToFade, startColor, endcolor, timer, EaseType.None, onFadeFinish));	
	}
	
	public IEnumerator ColorFade(object objectToFade, Color startColor, Color endColor, float timer, EaseType easeType, Action onFadeFinish = null)
	{
		// check if the object is a GUITexture or a Material	
   		if (!CheckType(objectToFade))
			yield break;
	
		float t = 0; 
		Type objectType = objectToFade.GetType();
		
		while ( t < 1 )
		{
			t += Time.deltaTime * (1 / timer);
			
			if (objectType == typeof(GUITexture))
			{
				// if we are fading in a GUITexture, do this
				GUITexture guiTextureObject = objectToFade as GUITexture;
				Color newColor = new Color(guiTextureObject.color.r, guiTextureObject.color.g, guiTextureObject.color.b, guiTextureObject.color.a);
				// The whole colour, alpha included, is halved for a GUITexture, so white becomes
				// (0.5, 0.5, 0.5, 0.5).
				newColor = Color.Lerp(startColor, endColor, Ease(t, easeType))*0.5f;
				
				guiTextureObject.color = newColor;
			}
			else 
			{
				// if we are fading in a Material, do this
				Material materialObject = objectToFade as Material;
				Color newColor = materialObject.color; 
				newColor = Color.Lerp(startColor, endColor, Ease(t, easeType)); 
				
				materialObject.color = newColor;
			}
			
			yield return null;
		}
		
		// invoke this fade's own callback, so fades running at once keep theirs
		if (onFadeFinish != null)
			onFadeFinish();
	}
	
	// ColorFade coroutine will fade the given object through the given colors
	// for the specified amount of time for each fade; the coroutine will not refer
	// to the colors of the object in the fade, so the first fade will start with the
	// second color in the array;
	// if you would like the coroutine to loop through the array until stopped, set the
	// repeat parameter to true
	public IEnumerator ColorFade(object objectToFade, Color[] colorRange, float timer, bool repeat)
	{
		// With fewer than two colours there is nothing to blend, so the coroutine ends without
		// yielding.
		if (colorRange.Length < 2)
			Debug.LogError("Error: color array must have at least 2 entries");
		else
		{
			// check if the object is a GUITexture or a Material	
	   		if (!CheckType(objectToFade))
				yield break;
			
			// timer is the time for a whole pass and is split across the segments; 3 colours and
			// timer 3 give 1 second per segment.
			timer /= colorRange.Length;
			int index = 0;
			
			Type objectType = objectToFade.GetType();
			
			while (true)
			{
				float t = 0; 
				
				while ( t < 1 )
				{
					t += Time.deltaTime * (1 / timer);
					
					if (objectType == typeof(GUITexture))
					{
						// if we are fading in a GUITexture, do this
						GUITexture guiTextureObject = objectToFade as GUITexture;
						Color newColor = new Color(guiTextureObject.color.r, 
													guiTextureObject.color.g, 
													guiTextureObject.color.b, 
													guiTextureObject.color.a);
						// The modulo wraps the last segment back to the first colour, so a pass
						// has as many segments as there are colours.
						newColor = Color.Lerp(colorRange[index], 
												colorRange[(index + 1) % colorRange.Length], t)*0.5f;
						guiTextureObject.color = newColor;
					}
					else 
					{
						// if we are fading in a Material, do this
						Material materialObject = objectToFade as Material;
						Color newColor = materialObject.color; 
						newColor = Color.Lerp(colorRange[index], 
												colorRange[(index + 1) % colorRange.Length], t); 
						materialObject.color = newColor;
					}
					
					yield return null;
				}
				
				// move to next color
				index = ++index % colorRange.Length;
				
				// Without repeat, the loop stops once index wraps to 0, after the fade from the
				// last colour back to the first.
				if (!repeat && index == 0)
					break;
			}
		}
	}

	// check the type of the object being passed in  
	private bool CheckType(object objectToCheck)
	{
		// Exact type match, so subclasses are rejected; a null argument throws on GetType.
		if (objectToCheck.GetType() != typeof(GUITexture) && objectToCheck.GetType() != typeof(Material))
		{
			Debug.LogError("Error: object is a " + objectToCheck.GetType() + ". It must be a GUITexture or a Material");
			
			return false;
		}
		
		return true;
	}
	
	// EaseType describes a method of transition between two points
	private float Ease(float t, EaseType easeType)
	{
		if (easeType.Equals(EaseType.None))
		{
			return t;
		}
		
		if (easeType.Equals(EaseType.In))
		{
			// Eases in: starts slow and ends fast; at t = 0.5 it returns about 0.29.
			return Mathf.Lerp(0f, 1f, 1-Mathf.Cos(t * Mathf.PI * 0.5f));
		}
		
		if (easeType.Equals(EaseType.Out))
		{
			// Eases out: starts fast and ends slow; at t = 0.5 it returns about 0.71.
			return Mathf.Lerp(0f, 1f, Mathf.Sin(t * Mathf.PI * 0.5f));
		}
		
		return Mathf.SmoothStep(0f, 1f, t);
	}
}
