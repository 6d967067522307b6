// Stand-in for the studio's Common plugins: the more-games overlay (MoreGames), the attribution tracker
// (AF) and the help desk (HS). Prints what it is asked; the overlay loads and closes on the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Common
{
	public static class MoreGames
	{
		public static event Action onLoadSucceeded;
		public static event Action onLoadFailed;
		public static event Action onClose;
		static bool loaded, visible;

		public static void Load(object config)
		{
			Debug.Log("More games: load " + config);
			ServiceLoop.Later(() => { loaded = true; if (onLoadSucceeded != null) onLoadSucceeded(); });
		}

		public static bool IsLoaded() { return loaded; }
		public static bool IsVisible() { return visible; }

		public static void Show()
		{
			Debug.Log("More games: shown");
			visible = true;
			ServiceLoop.Later(() => { visible = false; if (onClose != null) onClose(); });
		}
	}

	public class AF
	{
		public static AF Instance = new AF();

		public void TrackRichEvent(string eventName, Dictionary<string, string> values)
		{
			Debug.Log("Attribution: " + eventName + " " + ServiceLoop.Format(values));
		}
	}

	public class HS
	{
		public static HS Instance = new HS();

		public void ShowFAQs(Dictionary<string, object> metadata, Dictionary<string, object> options)
		{
			Debug.Log("Help: FAQs " + ServiceLoop.Format(metadata));
		}
	}
}
