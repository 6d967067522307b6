// Stand-in for the Tapjoy offerwall (TJSystem, TJManager): a requested placement becomes available; a shown
// placement is printed and closes on the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class TJSystem
{
	public static event Action<string> onPlacementClosed;

	internal static void raisePlacementClosed(string name)
	{
		if (onPlacementClosed != null) onPlacementClosed(name);
	}
}

public class TJManager
{
	public static TJManager system = new TJManager();
	HashSet<string> loaded = new HashSet<string>();

	public void RequestCurrencyBalance(Action<int> onBalance)
	{
		Debug.Log("Tapjoy: currency balance asked");
	}

	public void RequestPlacement(string name, Action onDone)
	{
		Debug.Log("Tapjoy: request placement " + name);
		loaded.Add(name);
	}

	public bool IsPlacementAvailable(string name) { return loaded.Contains(name); }

	public void ShowPlacement(string name, Action onDone)
	{
		Debug.Log("Tapjoy: show placement " + name);
		loaded.Remove(name);
		ServiceLoop.Later(() => TJSystem.raisePlacementClosed(name));
	}
}
