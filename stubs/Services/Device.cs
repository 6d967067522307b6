// Stand-in for the phone's local notifications (LocalNotifications) and its native message channel
// (NativeMessageHandler): prints what it is asked.
using System;
using UnityEngine;

public class LocalNotifications
{
	public static LocalNotifications instance = new LocalNotifications();

	public void RegisterForNotifications() { Debug.Log("Notifications: register"); }
	public void CancelAll() { Debug.Log("Notifications: cancel all"); }
}

public static class NativeMessageHandler
{
	public static event Action<string> onMessage;
}
