// The start: does the engine's part. Builds the Boot scene, registers the Main scene with what the
// inspector would hold, runs frames of 1/30 s and carries out the typed commands.
using System;
using System.Globalization;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

public static class GameHost
{
	public const float FrameTime = 1f / 30f;
	static readonly string[] sfxClips = { "Piano", "PuzzleComplete2", "PuzzleFail", "fanfare3", "questprogress", "select", "selectletter", "whoosh", "xbutton", "zoom" };
	static readonly string[] musicTracks = { "Bavarian", "Bluegrass", "Bouncy Bongo", "Celtic", "Chinese", "Japanese", "Pirates", "Sauerkraut", "TitleTrack", "Wild West" };

	/// <summary>Starts a run: the settings, the Boot scene, and the Main scene that Boot loads.</summary>
	public static void Start(string language, string saveFolder)
	{
		ResetStatics();
		Application.systemLanguage = Enum.TryParse(language, true, out SystemLanguage l) ? l : SystemLanguage.English;
		Application.persistentDataPath = saveFolder;
		Player.Reset();
		Player.RegisterScene("Boot", BuildBoot);
		Player.RegisterScene("Main", BuildMain);
		Player.LoadScene("Boot");
	}

	static Dictionary<FieldInfo, object> freshStatics;

	/// <summary>A later run in the same process (tests) starts as a new process would: the static events and
	/// callbacks and the plain static values (numbers, flags, strings and arrays of them) as first found.</summary>
	static void ResetStatics()
	{
		if (freshStatics == null)
		{
			freshStatics = new Dictionary<FieldInfo, object>();
			foreach (Type t in typeof(Example).Assembly.GetTypes().Concat(typeof(Player).Assembly.GetTypes()))
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
					if (!t.ContainsGenericParameters && !f.IsLiteral && !f.IsInitOnly && (typeof(Delegate).IsAssignableFrom(f.FieldType) || Plain(f.FieldType) || (f.FieldType.IsArray && Plain(f.FieldType.GetElementType()))))
						freshStatics[f] = f.FieldType.IsArray && f.GetValue(null) != null ? ((Array)f.GetValue(null)).Clone() : f.GetValue(null);
		}
		foreach (KeyValuePair<FieldInfo, object> p in freshStatics)
			if (p.Value is Array a && p.Key.GetValue(null) is Array now && now.Length == a.Length) Array.Copy(a, now, a.Length);
			else p.Key.SetValue(null, p.Value is Array b ? b.Clone() : p.Value);
	}

	static bool Plain(Type type) { return type.IsValueType || type == typeof(string); }

	static void BuildBoot()
	{
		GameObject boot = new GameObject("Boot");
		boot.AddComponent<DataDownload>();
		boot.AddComponent<Boot>();
		GameObject splash = new GameObject("Splash");
		splash.AddComponent<Splash>();
		UnityEngine.Object.DontDestroyOnLoad(splash);
	}

	static void BuildMain()
	{
		Camera referenceCamera = new GameObject("ReferenceCamera").AddComponent<Camera>();
		Camera pcam = new GameObject("PopupCamera").AddComponent<Camera>();

		GameObject sprites = new GameObject("Sprites");
		SpriteExample spriteExample = sprites.AddComponent<SpriteExample>();
		spriteExample.fontSheetAsset = new FontSheetAsset();
		spriteExample.spriteToClone = Template("SpriteToClone");
		spriteExample.MainAtlasSpriteToClone = Template("MainAtlasSpriteToClone");
		spriteExample.TitleSpriteToClone = Template("TitleSpriteToClone");
		spriteExample.FullPictureSpriteToClone = Template("FullPictureSpriteToClone");

		GameObject sound = new GameObject("Sfx");
		sound.AddComponent<AudioSource>();
		sound.AddComponent<Sfx>().clips = Clips(sfxClips);
		GameObject music = new GameObject("Music");
		music.AddComponent<AudioSource>();
		music.AddComponent<Music>().clips = Clips(musicTracks);

		GameObject main = new GameObject("Main");
		main.AddComponent<TextDataCreator>();
		main.AddComponent<Exchange>();
		main.AddComponent<Quests>();
		main.AddComponent<Achievements>();
		main.AddComponent<Grid>();
		main.AddComponent<FrontEnd>();
		main.AddComponent<Titles>();
		main.AddComponent<Info>();
		main.AddComponent<Popup>();
		main.AddComponent<Popup2>();
		main.AddComponent<Tutorials>();
		main.AddComponent<AndroidQuit>();
		main.AddComponent<RateThisApp>();
		main.AddComponent<FacebookWBCW>();
		main.AddComponent<Twitter>();
		main.AddComponent<AddGoogleItems>();
		main.AddComponent<AddAmazonItems>();
		// BannerAds reads its settings in Awake, so they are set while its object is still inactive.
		GameObject banners = new GameObject("BannerAds");
		banners.SetActive(false);
		banners.AddComponent<BannerAds>().android = new BannerAds.Settings { FB_placement_id = "FB_PLACEMENT_ID" };
		banners.SetActive(true);

		// Example is added last, so its Start runs after the others'; Awake needs the cameras and renderers.
		GameObject exampleObject = new GameObject("Example");
		exampleObject.SetActive(false);
		Example example = exampleObject.AddComponent<Example>();
		example.referenceCamera = referenceCamera;
		example.pcam = pcam;
		foreach (var field in typeof(Example).GetFields())
			if (field.FieldType == typeof(NuiControlRenderer))
			{
				NuiControlRenderer renderer = new GameObject(field.Name).AddComponent<NuiControlRenderer>();
				renderer.renderingCamera = field.Name.StartsWith("popup") ? pcam : referenceCamera;
				field.SetValue(example, renderer);
			}
		exampleObject.SetActive(true);
	}

	/// <summary>A sprite to clone, under its own layer object as in the scene.</summary>
	static SuSprite Template(string name)
	{
		GameObject layer = new GameObject(name + "Layer");
		GameObject template = new GameObject(name);
		template.transform.parent = layer.transform;
		return template.AddComponent<SuSprite>();
	}

	static ObjectListAsset Clips(string[] names)
	{
		ObjectListAsset list = new ObjectListAsset();
		foreach (string name in names) list.objects.Add(new AudioClip(name));
		return list;
	}

	public static void Run(float seconds)
	{
		for (int i = 0, n = Math.Max(1, (int)Math.Round(seconds / FrameTime)); i < n; i++) Player.Frame(FrameTime);
	}

	/// <summary>Carries out one typed command; false for quit.</summary>
	public static bool Execute(string line, TextWriter output)
	{
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return true;
		string rest = line.Trim().Substring(words[0].Length).Trim();
		switch (words[0])
		{
			case "wait": Run(Number(words, 1)); break;
			case "tap": Report(NuiRoot.Tap(rest), line, output); Run(FrameTime); break;
			case "touch": Report(NuiRoot.Touch(Number(words, 1), Number(words, 2)), line, output); Run(FrameTime); break;
			case "drag": Report(NuiRoot.Drag(Number(words, 1), Number(words, 2), Number(words, 3), Number(words, 4)), line, output); Run(FrameTime); break;
			case "key":
				if (rest == "escape") Input.PressKey(KeyCode.Escape); else output.WriteLine("unknown key: " + rest);
				Run(FrameTime);
				break;
			case "alert": Report(Prime31.EtceteraAndroid.pressAlertButton(rest), line, output); Run(FrameTime); break;
			case "screen": Screen(output); break;
			case "quit":
				Player.SendToAll("OnApplicationQuit");
				PlayerPrefs.Save();
				return false;
			default: output.WriteLine("unknown command: " + line); break;
		}
		return true;
	}

	static float Number(string[] words, int i)
	{
		return float.Parse(words[i], CultureInfo.InvariantCulture);
	}

	static void Report(bool done, string line, TextWriter output)
	{
		if (!done) output.WriteLine("refused: " + line);
	}

	/// <summary>Each shown Nui control, then each shown sprite with the atlas image it shows.</summary>
	public static void Screen(TextWriter output)
	{
		output.Write(NuiRoot.ListShown());
		foreach (SuSprite sprite in UnityEngine.Object.FindObjectsOfType<SuSprite>())
		{
			string image = TextureAtlas.ImageAt(sprite.minUV, sprite.maxUV);
			if (image != null && sprite.gameObject.activeInHierarchy && sprite.meshRenderer != null && sprite.meshRenderer.enabled)
				output.WriteLine("Sprite " + sprite.name + " at " + sprite.transform.position + " image " + image);
		}
	}
}
