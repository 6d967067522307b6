// Replaces the studio's UI library (Nui): the control tree under a NuiRoot, touch delivery and, for the
// host, tapping by name, touching at a point and listing what is shown.
// Coordinates: reference-camera world units, origin at the screen centre, y up; a control sits at its parent's point plus its local position (scale and rotation are its own).
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public abstract class NuiControl
{
	public string name;
	public Vector2 localPosition;
	public Vector2 scale = Vector2.one;
	public float localRotation;
	public Color colour = Color.white;
	public bool hidden, disabled, locked;
	public Nui.HorizontalAnchor horizontalAnchor = Nui.HorizontalAnchor.Centre;
	internal float depth;
	internal int order;
	internal List<NuiControl> children = new List<NuiControl>();
	NuiControl _parent;
	static int created;

	protected NuiControl(string name, Vector2 position, float depth)
	{
		this.name = name;
		localPosition = position;
		this.depth = depth;
		order = created++;
		parent = NuiRoot.current;
	}

	public NuiControl parent
	{
		get { return _parent; }
		set
		{
			if (_parent != null) _parent.children.Remove(this);
			_parent = value;
			if (value != null) value.children.Add(this);
		}
	}

	public Vector2 position { get { return localPosition; } set { localPosition = value; } }
	public float localPositionX { get { return localPosition.x; } set { localPosition.x = value; } }
	public float localPositionY { get { return localPosition.y; } set { localPosition.y = value; } }

	public bool hiddenRecursive { set { hidden = value; foreach (NuiControl c in children) c.hiddenRecursive = value; } }
	public bool disabledRecursive { set { disabled = value; foreach (NuiControl c in children) c.disabledRecursive = value; } }
	public bool lockedRecursive { set { locked = value; foreach (NuiControl c in children) c.lockedRecursive = value; } }

	/// <summary>Shown when it and every parent up to the current root are not hidden.</summary>
	internal bool shown
	{
		get
		{
			for (NuiControl c = this; c != null; c = c._parent)
			{
				if (c.hidden) return false;
				if (c == NuiRoot.current) return true;
			}
			return false;
		}
	}

	internal Vector2 worldPosition { get { return _parent == null ? localPosition : _parent.worldPosition + localPosition; } }
	internal float worldDepth { get { return _parent == null ? depth : _parent.worldDepth + depth; } }

	/// <summary>Unscaled size of what it shows (the atlas frame of its image).</summary>
	internal virtual Vector2 frameSize { get { return Vector2.zero; } }
	internal virtual float touchMargin { get { return 0; } }
	internal virtual bool touchable { get { return false; } }
	internal virtual string Describe() { return ""; }
	internal virtual void Touch(int phase, Vector2 point, CustomTouch touch) { }

	internal Vector2 boxSize { get { Vector2 f = frameSize; return new Vector2(Math.Abs(f.x * scale.x), Math.Abs(f.y * scale.y)); } }

	internal Vector2 centre
	{
		get
		{
			Vector2 p = worldPosition;
			if (horizontalAnchor == Nui.HorizontalAnchor.Left) p.x += boxSize.x / 2;
			if (horizontalAnchor == Nui.HorizontalAnchor.Right) p.x -= boxSize.x / 2;
			return p;
		}
	}

	internal bool Contains(Vector2 p)
	{
		Vector2 c = centre, s = boxSize;
		float m = touchMargin;
		return Math.Abs(p.x - c.x) <= s.x / 2 + m && Math.Abs(p.y - c.y) <= s.y / 2 + m;
	}

	internal static Vector2 Frame(string image)
	{
		TextureAtlas.SubTexture s = TextureAtlas.Get(image);
		return s == null ? Vector2.zero : new Vector2(s.frame.width, s.frame.height);
	}
}

public class NuiRoot : NuiControl
{
	public static NuiRoot current;
	static NuiControl captured;

	NuiRoot(string name) : base(name, Vector2.zero, 0) { }

	public static NuiRoot Create(string name, Transform parent)
	{
		current = null;
		captured = null;
		current = new NuiRoot(name);
		return current;
	}

	// ---- for the host ----

	/// <summary>Every shown control in tree order, each with its listing name (name#k when several shown share a name).</summary>
	static List<KeyValuePair<string, NuiControl>> Shown()
	{
		var list = new List<NuiControl>();
		if (current != null) Collect(current, list);
		var count = new Dictionary<string, int>();
		foreach (NuiControl c in list) count[c.name] = count.TryGetValue(c.name, out int n) ? n + 1 : 1;
		var seen = new Dictionary<string, int>();
		var result = new List<KeyValuePair<string, NuiControl>>();
		foreach (NuiControl c in list)
		{
			seen[c.name] = seen.TryGetValue(c.name, out int k) ? k + 1 : 1;
			result.Add(new KeyValuePair<string, NuiControl>(count[c.name] > 1 ? c.name + "#" + seen[c.name] : c.name, c));
		}
		return result;
	}

	static void Collect(NuiControl c, List<NuiControl> list)
	{
		if (c.hidden) return;
		if (c != current) list.Add(c);
		foreach (NuiControl child in c.children) Collect(child, list);
	}

	/// <summary>The shown control called name (or name#k, the k-th shown of that name), or null.</summary>
	public static NuiControl Find(string name)
	{
		foreach (var pair in Shown()) if (pair.Key == name || pair.Value.name == name) return pair.Value;
		return null;
	}

	/// <summary>Touches the named shown control at its centre (down and up); false if missing, not touchable, disabled or locked.</summary>
	public static bool Tap(string name)
	{
		NuiControl c = Find(name);
		if (c == null || !c.touchable || c.disabled || c.locked) return false;
		Vector2 p = c.centre;
		c.Touch(0, p, TouchBox.ToTouch(p));
		if (Reachable(c)) c.Touch(2, p, TouchBox.ToTouch(p));
		return true;
	}

	/// <summary>Starts a touch at a screen point; the top-most shown touchable control under it that is neither
	/// disabled nor locked takes it (touch areas lie behind drawn controls). False if none.</summary>
	public static bool TouchDown(float x, float y)
	{
		Vector2 p = new Vector2(x, y);
		captured = null;
		NuiControl best = null;
		foreach (var pair in Shown())
		{
			NuiControl c = pair.Value;
			if (!c.touchable || c.disabled || c.locked || !c.Contains(p)) continue;
			if (best == null || Above(c, best)) best = c;
		}
		if (best == null) return false;
		captured = best;
		best.Touch(0, p, TouchBox.ToTouch(p));
		return true;
	}

	public static bool TouchMove(float x, float y) { return Send(1, x, y); }
	public static bool TouchUp(float x, float y) { bool sent = Send(2, x, y); captured = null; return sent; }

	public static bool Touch(float x, float y) { return TouchDown(x, y) && TouchUp(x, y); }

	public static bool Drag(float x1, float y1, float x2, float y2, int steps = 8)
	{
		if (!TouchDown(x1, y1)) return false;
		for (int i = 1; i <= steps; i++) TouchMove(x1 + (x2 - x1) * i / steps, y1 + (y2 - y1) * i / steps);
		return TouchUp(x2, y2);
	}

	/// <summary>One line per shown control: kind, name, centre, size if touchable, then text, image, picture or value, and flags.</summary>
	public static string ListShown()
	{
		var sb = new StringBuilder();
		foreach (var pair in Shown())
		{
			NuiControl c = pair.Value;
			int level = 0;
			for (NuiControl q = c.parent; q != null && q != current; q = q.parent) level++;
			Vector2 p = c.centre;
			sb.Append(new string(' ', level * 2)).Append(c.GetType().Name.Substring(3)).Append(' ').Append(pair.Key)
				.Append(FormattableString.Invariant($" at ({p.x:0},{p.y:0})"));
			if (c.touchable) sb.Append(FormattableString.Invariant($" size {c.boxSize.x:0}x{c.boxSize.y:0}"));
			sb.Append(c.Describe());
			if (c.colour.a < 0.99f) sb.Append(FormattableString.Invariant($" alpha {c.colour.a:0.##}"));
			if (c.disabled) sb.Append(" disabled");
			if (c.locked) sb.Append(" locked");
			sb.Append('\n');
		}
		return sb.ToString();
	}

	static bool Above(NuiControl a, NuiControl b)
	{
		bool areaA = a is NuiTouchArea, areaB = b is NuiTouchArea;
		if (areaA != areaB) return areaB;
		if (a.worldDepth != b.worldDepth) return a.worldDepth < b.worldDepth;
		return a.order > b.order;
	}

	static bool Reachable(NuiControl c) { return c.shown && !c.disabled && !c.locked; }

	static bool Send(int phase, float x, float y)
	{
		if (captured == null || !Reachable(captured)) return false;
		Vector2 p = new Vector2(x, y);
		captured.Touch(phase, p, TouchBox.ToTouch(p));
		return true;
	}
}

public class NuiContainer : NuiControl
{
	NuiContainer(string name, Vector2 position) : base(name, position, 0) { }
	public static NuiContainer Create(string name, Vector2 position) { return new NuiContainer(name, position); }
}

public class NuiPicture : NuiControl
{
	public string image;
	Vector2? _size;
	NuiPicture(string name, Vector2 position, float depth) : base(name, position, depth) { }

	public static NuiPicture Create(string name, NuiControlRenderer renderer, Vector2 position, string image, float depth)
	{
		return new NuiPicture(name, position, depth) { image = image };
	}

	/// <summary>The frame of its image unless set.</summary>
	public Vector2 size { get { return _size ?? Frame(image); } set { _size = value; } }
	internal override Vector2 frameSize { get { return size; } }
	internal override string Describe() { return image == null ? "" : " image " + image; }
}

public class NuiMultiPicture : NuiControl
{
	public string[] images;
	public int textureIndex;
	NuiMultiPicture(string name, Vector2 position, float depth) : base(name, position, depth) { }

	public static NuiMultiPicture Create(string name, NuiControlRenderer renderer, Vector2 position, string[] images, float depth)
	{
		return new NuiMultiPicture(name, position, depth) { images = (string[])images.Clone() };
	}

	string image { get { return textureIndex >= 0 && textureIndex < images.Length ? images[textureIndex] : null; } }
	internal override Vector2 frameSize { get { return Frame(image); } }
	internal override string Describe() { return " picture " + textureIndex + " " + image; }
}

public class NuiText : NuiControl
{
	public string text;
	protected NuiText(string name, Vector2 position, string text, float scale, Color colour, float depth) : base(name, position, depth)
	{
		this.text = text;
		this.scale = new Vector2(scale, scale);
		this.colour = colour;
	}

	public static NuiText Create(string name, NuiControlRenderer renderer, Vector2 position, string text, float scale, Color colour, float depth)
	{
		return new NuiText(name, position, text, scale, colour, depth);
	}

	internal override string Describe() { return " text \"" + (text ?? "").Replace("\n", "\\n") + "\""; }
}

public class NuiFlowingText : NuiText
{
	public float width;
	public float lineSpacingScale = 1f;
	public Nui.Alignment alignment = Nui.Alignment.Centre;
	NuiFlowingText(string name, Vector2 position, string text, float scale, Color colour, float depth) : base(name, position, text, scale, colour, depth) { }

	public static NuiFlowingText Create(string name, NuiControlRenderer renderer, Vector2 position, float width, string text, float scale, Color colour, float depth)
	{
		return new NuiFlowingText(name, position, text, scale, colour, depth) { width = width };
	}
}

public class NuiButton : NuiControl
{
	public string upImage, downImage, lockedImage;
	public Color upColour = Color.white, downColour = Color.white, lockedColour = Color.white;
	public Nui.TouchOffset upTouchOffset;
	public event Action<NuiButton, CustomTouch> onTouchBegan, onTouchMoved, onTouchEnded;
	bool down;
	NuiButton(string name, Vector2 position, float depth) : base(name, position, depth) { }

	public static NuiButton Create(string name, NuiControlRenderer renderer, Vector2 position, string image, float depth)
	{
		return Create(name, renderer, position, image, image, image, depth);
	}

	public static NuiButton Create(string name, NuiControlRenderer renderer, Vector2 position, string up, string down, float depth)
	{
		return Create(name, renderer, position, up, down, up, depth);
	}

	/// <summary>images: up, down and locked.</summary>
	public static NuiButton Create(string name, NuiControlRenderer renderer, Vector2 position, string[] images, float depth)
	{
		return Create(name, renderer, position, images[0], images[Math.Min(1, images.Length - 1)], images[Math.Min(2, images.Length - 1)], depth);
	}

	public static NuiButton Create(string name, NuiControlRenderer renderer, Vector2 position, string up, string down, string locked, float depth)
	{
		return new NuiButton(name, position, depth) { upImage = up, downImage = down, lockedImage = locked };
	}

	string image { get { return locked ? lockedImage : down ? downImage : upImage; } }
	internal override Vector2 frameSize { get { return Frame(image); } }
	internal override float touchMargin { get { return upTouchOffset.amount; } }
	internal override bool touchable { get { return true; } }
	internal override string Describe() { return " image " + image; }

	internal override void Touch(int phase, Vector2 point, CustomTouch touch)
	{
		if (phase == 0) { down = true; onTouchBegan?.Invoke(this, touch); }
		if (phase == 1) { down = Contains(point); onTouchMoved?.Invoke(this, touch); }
		if (phase == 2 && down) { down = false; onTouchEnded?.Invoke(this, touch); }
	}
}

public class NuiTouchArea : NuiControl
{
	public Vector2 areaSize;
	public event Action<NuiTouchArea, CustomTouch> onTouchBegan, onTouchMoved, onTouchEnded;
	NuiTouchArea(string name, Vector2 position) : base(name, position, 0) { }

	public static NuiTouchArea Create(string name, NuiControlRenderer renderer, Vector2 position, Vector2 size)
	{
		return new NuiTouchArea(name, position) { areaSize = size };
	}

	internal override Vector2 frameSize { get { return areaSize; } }
	internal override bool touchable { get { return true; } }

	internal override void Touch(int phase, Vector2 point, CustomTouch touch)
	{
		(phase == 0 ? onTouchBegan : phase == 1 ? onTouchMoved : onTouchEnded)?.Invoke(this, touch);
	}
}

/// <summary>Its position is the middle of a track of the given length; currentValue runs 0..1 along it.</summary>
public class NuiSlider : NuiControl
{
	public float currentValue;
	public Nui.TouchOffset touchOffset;
	public event Action<NuiSlider> onValueChanged;
	Nui.Orientation orientation;
	float length;
	string upImage, downImage;
	bool down;
	NuiSlider(string name, Vector2 position, float depth) : base(name, position, depth) { }

	public static NuiSlider Create(string name, NuiControlRenderer renderer, Vector2 position, Nui.Orientation orientation, float length, string up, string down, float depth)
	{
		return new NuiSlider(name, position, depth) { orientation = orientation, length = length, upImage = up, downImage = down };
	}

	bool horizontal { get { return orientation == Nui.Orientation.Horizontal; } }

	internal override Vector2 frameSize
	{
		get { Vector2 f = Frame(down ? downImage : upImage); return horizontal ? new Vector2(length + f.x, f.y) : new Vector2(f.x, length + f.y); }
	}

	internal override float touchMargin { get { return touchOffset.amount; } }
	internal override bool touchable { get { return true; } }
	internal override string Describe() { return FormattableString.Invariant($" value {currentValue:0.##}"); }

	internal override void Touch(int phase, Vector2 point, CustomTouch touch)
	{
		down = phase != 2;
		float along = horizontal ? (point.x - worldPosition.x) / scale.x : (point.y - worldPosition.y) / scale.y;
		float value = Math.Clamp(0.5f + along / length, 0f, 1f);
		if (value == currentValue) return;
		currentValue = value;
		onValueChanged?.Invoke(this);
	}
}
