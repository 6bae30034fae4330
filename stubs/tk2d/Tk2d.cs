// Stand-in for 2D Toolkit (tk2d): sprite collections (from a texture or a TexturePacker atlas text),
// sprites, text meshes, the camera and the UI items, as plain state. Nothing is drawn; a sprite's
// bounds are its definition's size times its scale.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public class tk2dSpriteDefinition
{
	public string name;
	/// <summary>The sprite's pixels in its texture.</summary>
	public Rect rect;
	public Material material = new Material ();
	public Vector2[] uvs = new Vector2[4];
	public Vector2 texelSize = new Vector2 (1, 1);
	/// <summary>Centre and size, in world units, of the trimmed and of the untrimmed sprite.</summary>
	public Bounds bounds, untrimmedBounds;

	public Bounds GetBounds () { return bounds; }
	public Bounds GetUntrimmedBounds () { return untrimmedBounds; }
}

public class tk2dSpriteCollectionSize
{
	public float pixelsPerMeter = 1f;
	public static tk2dSpriteCollectionSize ForTk2dCamera () { return new tk2dSpriteCollectionSize (); }
	public static tk2dSpriteCollectionSize PixelsPerMeter (float pixelsPerMeter) { return new tk2dSpriteCollectionSize { pixelsPerMeter = pixelsPerMeter }; }
}

public class tk2dSpriteCollectionData : MonoBehaviour
{
	public tk2dSpriteDefinition[] spriteDefinitions = new tk2dSpriteDefinition[0];
	public string spriteCollectionName;

	public int Count { get { return spriteDefinitions.Length; } }

	public int GetSpriteIdByName (string name) { return GetSpriteIdByName (name, 0); }
	public int GetSpriteIdByName (string name, int fallback)
	{
		for (int i = 0; i < spriteDefinitions.Length; i++)
			if (spriteDefinitions[i].name == name) return i;
		return fallback;
	}

	internal static tk2dSpriteDefinition Define (string name, Texture texture, Rect rect, Rect untrimmed, Vector2 anchor, float pixelsPerMeter)
	{
		float ppm = pixelsPerMeter > 0 ? pixelsPerMeter : 1f;
		int w = texture == null || texture.width == 0 ? 1 : texture.width;
		int h = texture == null || texture.height == 0 ? 1 : texture.height;
		tk2dSpriteDefinition d = new tk2dSpriteDefinition { name = name, rect = rect };
		d.material.mainTexture = texture;
		d.texelSize = new Vector2 (1f / ppm, 1f / ppm);
		d.uvs = new[] {
			new Vector2 (rect.x / w, 1f - (rect.y + rect.height) / h), new Vector2 ((rect.x + rect.width) / w, 1f - (rect.y + rect.height) / h),
			new Vector2 (rect.x / w, 1f - rect.y / h), new Vector2 ((rect.x + rect.width) / w, 1f - rect.y / h)
		};
		Vector3 trimmedCentre = new Vector3 ((rect.x - untrimmed.x + rect.width / 2 - anchor.x) / ppm, (anchor.y - (rect.y - untrimmed.y + rect.height / 2)) / ppm, 0);
		d.bounds = new Bounds (trimmedCentre, new Vector3 (rect.width / ppm, rect.height / ppm, 0));
		d.untrimmedBounds = new Bounds (new Vector3 ((untrimmed.width / 2 - anchor.x) / ppm, (anchor.y - untrimmed.height / 2) / ppm, 0),
			new Vector3 (untrimmed.width / ppm, untrimmed.height / ppm, 0));
		return d;
	}

	static tk2dSpriteCollectionData Make (string name, IEnumerable<tk2dSpriteDefinition> definitions)
	{
		tk2dSpriteCollectionData data = Host.Prefab (name).AddComponent<tk2dSpriteCollectionData> ();
		data.spriteCollectionName = name;
		data.spriteDefinitions = definitions.ToArray ();
		return data;
	}

	/// <summary>
	/// Reads the TexturePacker text of an atlas: "~ name" starts a sprite, "r x y w h" is its rectangle in
	/// the texture, "o x y w h" its offset and untrimmed size; lines of other keys are skipped.
	/// Each sprite is anchored at its untrimmed centre.
	/// </summary>
	public static tk2dSpriteCollectionData CreateFromTexturePacker (tk2dSpriteCollectionSize size, string text, Texture texture)
	{
		List<tk2dSpriteDefinition> definitions = new List<tk2dSpriteDefinition> ();
		string name = null;
		Rect rect = new Rect (), untrimmed = new Rect ();
		bool hasUntrimmed = false;
		Action flush = () => {
			if (name == null) return;
			Rect u = hasUntrimmed ? new Rect (rect.x - untrimmed.x, rect.y - untrimmed.y, untrimmed.width, untrimmed.height) : rect;
			definitions.Add (Define (name, texture, rect, u, new Vector2 (u.width / 2, u.height / 2), size.pixelsPerMeter));
		};
		foreach (string raw in (text ?? "").Split ('\n')) {
			string line = raw.Trim ();
			if (line.Length < 2 || line[1] != ' ') continue;
			string value = line.Substring (2).Trim ();
			float[] n = value.Split (new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries)
				.Select (p => { float f; return float.TryParse (p, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : 0f; }).ToArray ();
			switch (line[0]) {
			case '~':
				flush ();
				name = value;
				hasUntrimmed = false;
				break;
			case 'r':
				if (n.Length >= 4) rect = new Rect (n[0], n[1], n[2], n[3]);
				break;
			case 'o':
				if (n.Length >= 4) { untrimmed = new Rect (n[0], n[1], n[2], n[3]); hasUntrimmed = true; }
				break;
			}
		}
		flush ();
		return Make (texture == null ? "atlas" : texture.name, definitions);
	}

	internal static tk2dSpriteCollectionData FromTexture (Texture texture, tk2dSpriteCollectionSize size, Rect region, Vector2 anchor)
	{
		string name = texture == null ? "sprite" : texture.name;
		return Make (name, new[] { Define (name, texture, region, region, anchor, size.pixelsPerMeter) });
	}
}

namespace tk2dRuntime
{
	public static class SpriteCollectionGenerator
	{
		/// <summary>A one-sprite collection from a region of the texture, anchored at the given pixel.</summary>
		public static tk2dSpriteCollectionData CreateFromTexture (Texture texture, tk2dSpriteCollectionSize size, Rect region, Vector2 anchor)
		{
			return tk2dSpriteCollectionData.FromTexture (texture, size, region, anchor);
		}
	}
}

public static class tk2dSystem
{
	public static string CurrentPlatform = "";
	static tk2dSystem () { Host.Resetting += () => CurrentPlatform = ""; }
}

[RequireComponent (typeof (MeshRenderer))]
public class tk2dBaseSprite : MonoBehaviour, IBoundsSource
{
	[SerializeField] tk2dSpriteCollectionData collection;
	[SerializeField] int _spriteId;
	[SerializeField] Color _color = Color.white;
	[SerializeField] Vector3 _scale = Vector3.one;
	[SerializeField] int sortingOrder;

	public tk2dSpriteCollectionData Collection { get { return collection; } set { collection = value; } }
	public int spriteId { get { return _spriteId; } set { _spriteId = value; } }
	public Color color { get { return _color; } set { _color = value; } }
	public Vector3 scale { get { return _scale; } set { _scale = value; } }
	public int SortingOrder { get { return sortingOrder; } set { sortingOrder = value; } }

	public tk2dSpriteDefinition CurrentSprite {
		get {
			if (collection == null || _spriteId < 0 || _spriteId >= collection.spriteDefinitions.Length) return null;
			return collection.spriteDefinitions[_spriteId];
		}
	}
	public tk2dSpriteDefinition GetCurrentSpriteDef () { return CurrentSprite; }

	public bool SetSprite (int id) { _spriteId = id; return CurrentSprite != null; }
	public bool SetSprite (string name)
	{
		if (collection == null) return false;
		int id = collection.GetSpriteIdByName (name, -1);
		if (id < 0) {
			Debug.LogError ("SetSprite - Sprite not found in collection: " + name);
			return false;
		}
		_spriteId = id;
		return true;
	}
	public bool SetSprite (tk2dSpriteCollectionData newCollection, int id) { collection = newCollection; return SetSprite (id); }
	public bool SetSprite (tk2dSpriteCollectionData newCollection, string name) { collection = newCollection; return SetSprite (name); }
	public void Build () { }
	public void ForceBuild () { }

	protected virtual Vector3 LocalSize (tk2dSpriteDefinition d, bool untrimmed)
	{
		Bounds b = untrimmed ? d.untrimmedBounds : d.bounds;
		return Vector3.Scale (b.size, _scale);
	}
	Bounds LocalBounds (bool untrimmed)
	{
		tk2dSpriteDefinition d = CurrentSprite;
		if (d == null) return new Bounds (Vector3.zero, Vector3.zero);
		Bounds b = untrimmed ? d.untrimmedBounds : d.bounds;
		Vector3 size = LocalSize (d, untrimmed);
		return new Bounds (Vector3.Scale (b.center, _scale), new Vector3 (Math.Abs (size.x), Math.Abs (size.y), Math.Abs (size.z)));
	}
	/// <summary>The definition's bounds times the sprite's scale, in the sprite's local space.</summary>
	public Bounds GetBounds () { return LocalBounds (false); }
	public Bounds GetUntrimmedBounds () { return LocalBounds (true); }

	Bounds IBoundsSource.WorldBounds ()
	{
		Bounds b = GetBounds ();
		Vector3 s = transform.lossyScale;
		Vector3 size = Vector3.Scale (b.size, s);
		return new Bounds (transform.position + Vector3.Scale (b.center, s), new Vector3 (Math.Abs (size.x), Math.Abs (size.y), 0));
	}
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dSlicedSprite : tk2dBaseSprite
{
	/// <summary>Size in pixels; the sprite's bounds follow it rather than the definition.</summary>
	public Vector2 dimensions = new Vector2 (50, 50);
	protected override Vector3 LocalSize (tk2dSpriteDefinition d, bool untrimmed)
	{
		return new Vector3 (dimensions.x * d.texelSize.x * scale.x, dimensions.y * d.texelSize.y * scale.y, 0);
	}
}

public class tk2dTiledSprite : tk2dSlicedSprite { }

public class tk2dTextMesh : MonoBehaviour, IBoundsSource
{
	[SerializeField] string _text = "";
	[SerializeField] Color _color = Color.white;
	[SerializeField] Vector3 _scale = Vector3.one;
	[SerializeField] int sortingOrder;

	public string text { get { return _text; } set { _text = value ?? ""; } }
	public Color color { get { return _color; } set { _color = value; } }
	public Vector3 scale { get { return _scale; } set { _scale = value; } }
	public int SortingOrder { get { return sortingOrder; } set { sortingOrder = value; } }
	public void Commit () { }
	public void ForceBuild () { }

	/// <summary>Estimated with a fixed glyph cell of 20 by 32 units, lines split on newlines.</summary>
	public Bounds GetEstimatedMeshBoundsForString (string s)
	{
		string[] lines = (s ?? "").Split ('\n');
		float w = lines.Max (l => l.Length) * 20f * _scale.x;
		float h = lines.Length * 32f * _scale.y;
		return new Bounds (Vector3.zero, new Vector3 (w, h, 0));
	}
	Bounds IBoundsSource.WorldBounds ()
	{
		Bounds b = GetEstimatedMeshBoundsForString (_text);
		return new Bounds (transform.position, Vector3.Scale (b.size, transform.lossyScale));
	}
}

public class tk2dCamera : MonoBehaviour
{
	static tk2dCamera instance;
	/// <summary>The scene's tk2d camera, else one kept out of the scene.</summary>
	public static tk2dCamera Instance {
		get {
			tk2dCamera found = FindObjectOfType<tk2dCamera> ();
			if (found != null) return found;
			if (instance == null) instance = Host.Prefab ("tk2dCamera").AddComponent<tk2dCamera> ();
			return instance;
		}
	}
	/// <summary>The screen in world units: one unit a pixel, from the bottom left corner.</summary>
	public Rect ScreenExtents { get { return new Rect (0, 0, Screen.width, Screen.height); } }
}

public class tk2dCameraAnchor : MonoBehaviour
{
	public Vector2 AnchorOffsetPixels;
}

/// <summary>
/// A pressable item. The host presses it with Press, Release or Click (stand-in only), which raise the
/// events and send the scene's method names to sendMessageTarget with the item as argument.
/// </summary>
public class tk2dUIItem : MonoBehaviour
{
	public GameObject sendMessageTarget;
	public string SendMessageOnDownMethodName = "";
	public string SendMessageOnUpMethodName = "";
	public string SendMessageOnClickMethodName = "";
	public string SendMessageOnReleaseMethodName = "";
	public bool IsPressed { get; private set; }

	public event Action OnDown, OnUp, OnClick, OnRelease;

	void Send (string method)
	{
		if (string.IsNullOrEmpty (method) || sendMessageTarget == null) return;
		sendMessageTarget.SendMessage (method, this, SendMessageOptions.RequireReceiver);
	}
	bool Live { get { return enabled && gameObject.activeInHierarchy; } }

	/// <summary>Stand-in only: a touch goes down on the item.</summary>
	public void Press ()
	{
		if (!Live) return;
		IsPressed = true;
		OnDown?.Invoke ();
		Send (SendMessageOnDownMethodName);
	}
	/// <summary>Stand-in only: the touch lifts; over the item it is also a click.</summary>
	public void Release (bool overItem = true)
	{
		if (!IsPressed) return;
		IsPressed = false;
		OnRelease?.Invoke ();
		Send (SendMessageOnReleaseMethodName);
		if (!overItem || !Live) return;
		OnUp?.Invoke ();
		Send (SendMessageOnUpMethodName);
		OnClick?.Invoke ();
		Send (SendMessageOnClickMethodName);
	}
	/// <summary>Stand-in only: press and release over the item.</summary>
	public void Click ()
	{
		Press ();
		Release ();
	}
}

/// <summary>Dragged by the host: while it is pressed, the item follows the touch (stand-in: DragTo).</summary>
public class tk2dUIDragItem : tk2dUIItem
{
	/// <summary>Stand-in only: moves the item to a world point while pressed.</summary>
	public void DragTo (Vector3 world)
	{
		if (!IsPressed) return;
		transform.position = new Vector3 (world.x, world.y, transform.position.z);
	}
}

public class tk2dUIScrollbar : MonoBehaviour
{
	float value;
	public float Value {
		get { return value; }
		set { this.value = Mathf.Clamp01 (value); }
	}
}
