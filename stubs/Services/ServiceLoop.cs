// Helper for the service stand-ins below: answers that a phone service gives later arrive on the next frame,
// and parameter lists print as "key=value".
using System;
using System.Collections.Generic;
using UnityEngine;

internal class ServiceLoop : MonoBehaviour
{
	static ServiceLoop runner;
	static List<Action> queue = new List<Action>();

	/// <summary>Runs the action on the next frame of the player loop.</summary>
	internal static void Later(Action action)
	{
		if (runner == null || runner.destroyed || !Player.objects.Contains(runner.gameObject))
		{
			queue.Clear();
			GameObject go = new GameObject("ServiceLoop");
			DontDestroyOnLoad(go);
			runner = go.AddComponent<ServiceLoop>();
		}
		queue.Add(action);
	}

	void Update()
	{
		Action[] due = queue.ToArray();
		queue.Clear();
		foreach (Action a in due) a();
	}

	internal static string Format<T>(IDictionary<string, T> pairs)
	{
		List<string> parts = new List<string>();
		if (pairs != null)
			foreach (KeyValuePair<string, T> p in pairs)
				parts.Add(p.Key + "=" + (p.Value is string[] a ? "[" + string.Join(",", a) + "]" : (object)p.Value));
		return "{" + string.Join(", ", parts) + "}";
	}
}
