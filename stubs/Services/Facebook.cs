// Stand-in for the Facebook SDK (Facebook.Unity): a shared link is printed and answered as posted on the
// next frame; app events are printed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
	public interface IResult
	{
		string Error { get; }
		bool Cancelled { get; }
		string RawResult { get; }
	}

	public static class FB
	{
		class Result : IResult
		{
			public string Error { get; set; }
			public bool Cancelled { get; set; }
			public string RawResult { get; set; }
		}

		public static void ShareLink(Uri contentURL, string contentTitle, string contentDescription, Uri photoURL, Action<IResult> callback)
		{
			Debug.Log("Facebook: share " + contentURL + " \"" + contentTitle + "\" \"" + contentDescription + "\" " + photoURL);
			if (callback != null)
				ServiceLoop.Later(() => callback(new Result { RawResult = "{\"shared\":\"" + contentURL + "\"}" }));
		}

		public static void LogAppEvent(string logEvent, float? valueToSum, Dictionary<string, object> parameters)
		{
			Debug.Log("Facebook event: " + logEvent + " " + valueToSum + " " + ServiceLoop.Format(parameters));
		}
	}
}
