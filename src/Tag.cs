/*
 * Defines a fixed set of named tags, each with an integer value. Every tag registers itself by
 * name when created, so a string can be cast back to the matching tag object and a tag can be used
 * wherever a string is expected.
 */
using System.Collections.Generic;

public sealed class Tag
{
	/// <summary>
	/// Declared before the tag fields so it is set up before their constructors add to it.
	/// </summary>
	private static readonly Dictionary<string, Tag> Mapping = new Dictionary<string, Tag>();

	private readonly string name;

	public int Value { get; private set; }

	public static readonly Tag Ground = new Tag(0, "Ground");

	public static readonly Tag Lava = new Tag(1, "Lava");

	public static readonly Tag AllowWallClimb = new Tag(4, "AllowWallClimb");

	public static readonly Tag DebugText = new Tag(5, "Debug Text");

	public static readonly Tag Hookable = new Tag(6, "Hookable");

	public static readonly Tag Button = new Tag(7, "Button");

	public static readonly Tag Control = new Tag(8, "Control");

	public static readonly Tag Tip = new Tag(9, "Tip");

	public static readonly Tag Touchable = new Tag(10, "Touchable");

	public static readonly Tag SoulsHUD = new Tag(11, "SoulsHUD");

	public static readonly Tag ShotsHUD = new Tag(12, "ShotsHUD");

	public static readonly Tag Jump = new Tag(13, "jump");

	public static readonly Tag Rope = new Tag(14, "rope");

	public static readonly Tag Wreck = new Tag(15, "wreck");

	public static readonly Tag WallR = new Tag(16, "wallR");

	public static readonly Tag Train = new Tag(17, "Train");

	private Tag(int value, string name)
	{
		this.name = name;
		Value = value;
		// A later tag with the same name replaces the earlier entry.
		Mapping[name] = this;
	}

	public override string ToString()
	{
		return name;
	}

	public static explicit operator Tag(string str)
	{
		Tag value;
		// A null string throws from the dictionary lookup instead of reaching the cast exception.
		if (Mapping.TryGetValue(str, out value))
		{
			return value;
		}
		// Names are matched exactly, including case, so "Jump" fails while "jump" succeeds.
		throw new System.InvalidCastException();
	}

	public static implicit operator string(Tag t)
	{
		// Casting a null tag throws, because the cast reads its name.
		return t.name;
	}
}
