/*
 * Declares small shared types: tile flip and rotation bit flags, an interface for objects that use
 * a sprite collection and can be forced to rebuild, and SimpleJSON binary type tags.
 */
using System;
using SimpleJSON;
using UnityEngine;

[Flags]
public enum tk2dTileFlags
{
	None = 0,
	FlipX = 1 << 24,
	FlipY = 1 << 25,
	Rot90 = 1 << 26,
}

namespace tk2dRuntime
{
	public interface ISpriteCollectionForceBuild
	{
		bool UsesSpriteCollection(tk2dSpriteCollectionData spriteCollection);
		void ForceBuild();
	}
}

namespace SimpleJSON
{
	public enum JSONBinaryTag
	{
		Array = 1,
		Class = 2,
		Value = 3,
		IntValue = 4,
		DoubleValue = 5,
		BoolValue = 6,
		FloatValue = 7,
	}
}
