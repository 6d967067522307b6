// Replaces the studio's UI library (Nui): its enums, touches, renderer, atlas, asset lists and helpers.
// The renderer draws nothing and the art is a blank placeholder: each image name gets its own atlas cell.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Nui
{
	public enum HorizontalAnchor { Left, Centre, Right }
	public enum Orientation { Horizontal, Vertical }
	public enum Alignment { FlushLeft, Centre, FlushRight }

	/// <summary>Widens (or, negative, narrows) a control's touch box on every side.</summary>
	public struct TouchOffset
	{
		public float amount;
		public TouchOffset(float amount) { this.amount = amount; }
	}
}

/// <summary>A touch as the controls receive it: position is -1..1 across the screen, centre 0, y up.</summary>
public class CustomTouch
{
	public Vector2 position;
}

/// <summary>Maps screen points to touches; Example sets orthoSize to the full visible width and height.</summary>
public static class TouchBox
{
	public static Vector2 orthoSize;

	internal static CustomTouch ToTouch(Vector2 p)
	{
		if (orthoSize.x > 0 && orthoSize.y > 0) p = new Vector2(p.x * 2 / orthoSize.x, p.y * 2 / orthoSize.y);
		return new CustomTouch { position = p };
	}
}

/// <summary>Two-finger gestures; no host command makes a pinch.</summary>
public class Touch_gestures
{
	public static Touch_gestures comp = new Touch_gestures();
	public event Action<float> Pinched;
}

public class NuiControlRenderer : MonoBehaviour
{
	public Camera renderingCamera;
	public TextureAtlas textureAtlas = new TextureAtlas();
}

public class FontSheetAsset : UnityEngine.Object { }

public class ObjectListAsset : UnityEngine.Object
{
	public List<UnityEngine.Object> objects = new List<UnityEngine.Object>();

	public T GetObject<T>(string name) where T : UnityEngine.Object
	{
		return objects.Find(o => o is T && o.name == name) as T;
	}
}

/// <summary>Blank atlas: image n (in order of first request) has the UV cell n of a 256 x 256 grid.</summary>
public class TextureAtlas
{
	public class SubTexture
	{
		public string name;
		public Vector2 uvMin, uvMax;
		public Rect frame;
	}

	const int Cells = 256;
	static Dictionary<string, SubTexture> byName = new Dictionary<string, SubTexture>();
	static List<SubTexture> byIndex = new List<SubTexture>();

	public SubTexture GetSubTexture(string name) { return Get(name); }

	internal static SubTexture Get(string name)
	{
		if (name == null) return null;
		SubTexture s;
		if (byName.TryGetValue(name, out s)) return s;
		int n = byIndex.Count;
		float u = (n % Cells) / (float)Cells, v = (n / Cells) / (float)Cells;
		s = new SubTexture { name = name, uvMin = new Vector2(u, v), uvMax = new Vector2(u + 1f / Cells, v + 1f / Cells), frame = FrameFor(name) };
		byName[name] = s;
		byIndex.Add(s);
		return s;
	}

	/// <summary>Placeholder sizes: cards 100 x 140, map icons 72 x 72, anything else 100 x 100.</summary>
	static Rect FrameFor(string name)
	{
		if (name.StartsWith("Cards") || name.StartsWith("Card ") || name.StartsWith("Powerups_")) return new Rect(0, 0, 100, 140);
		if (name.StartsWith("Map_") && name != "Map_n.png" || name.StartsWith("Icon_Map") || name.StartsWith("Icon_Reveal")) return new Rect(0, 0, 72, 72);
		return new Rect(0, 0, 100, 100);
	}

	/// <summary>For the host: the image whose cell a sprite's UV rectangle covers (either way round), or null.</summary>
	public static string ImageAt(Vector2 uvMin, Vector2 uvMax)
	{
		if (Math.Abs(Math.Abs(uvMax.x - uvMin.x) * Cells - 1) > 0.01f || Math.Abs(Math.Abs(uvMax.y - uvMin.y) * Cells - 1) > 0.01f) return null;
		int n = (int)((uvMin.x + uvMax.x) / 2 * Cells) + (int)((uvMin.y + uvMax.y) / 2 * Cells) * Cells;
		return n >= 0 && n < byIndex.Count ? byIndex[n].name : null;
	}
}

public static class TransformExtensions
{
	public static void SetLocalScaleX(this Transform t, float x) { Vector3 s = t.localScale; s.x = x; t.localScale = s; }
	public static void SetLocalScaleY(this Transform t, float y) { Vector3 s = t.localScale; s.y = y; t.localScale = s; }
}
