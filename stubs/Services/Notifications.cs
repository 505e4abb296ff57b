// Stand-in for the local notifications plug-in: keeps the pending notifications by id and logs each one
// scheduled; there is no device to show them.
using System.Collections.Generic;
using UnityEngine;

public static class LocalNotification
{
	public static readonly Dictionary<int, (long delay, long repeat, string title, string message)> pending =
		new Dictionary<int, (long, long, string, string)>();

	public static void SendRepeatingNotification(int id, long delay, long timeout, string title, string message, Color32 bgColor)
	{
		pending[id] = (delay, timeout, title, message);
		Debug.Log($"Notification {id} in {delay} s, then every {timeout} s: {title}: {message}");
	}

	public static void CancelNotification(int id) => pending.Remove(id);
}
