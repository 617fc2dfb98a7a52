using UnityEngine;

public static class ObjectExtension
{
	/// <summary>
	/// A component is removed with its GameObject.
	/// </summary>
	public static void Destroy(this Object obj)
	{
		Component component = obj as Component;
		if (component != null)
		{
			Object.Destroy(component.gameObject);
		}
		else
		{
			Object.Destroy(obj);
		}
	}
}
