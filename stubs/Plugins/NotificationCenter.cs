// Stand-in for the NotificationCenter script: delivers a posted name to its observers as a message.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NotificationCenter
{
	public class Notification
	{
		public Component sender;
		public string name;
		public Hashtable data;

		public Notification(Component sender, string name, Hashtable data)
		{
			this.sender = sender;
			this.name = name;
			this.data = data;
		}
	}

	static NotificationCenter defaultCenter;
	readonly Dictionary<string, List<Component>> observers = new Dictionary<string, List<Component>>();

	public static NotificationCenter DefaultCenter
	{
		get {
			if (defaultCenter == null) defaultCenter = new NotificationCenter();
			return defaultCenter;
		}
	}

	public void AddObserver(Component observer, string name)
	{
		List<Component> list;
		if (!observers.TryGetValue(name, out list)) observers[name] = list = new List<Component>();
		if (!list.Contains(observer)) list.Add(observer);
	}

	public void RemoveObserver(Component observer, string name)
	{
		List<Component> list;
		if (observers.TryGetValue(name, out list)) list.Remove(observer);
	}

	public void PostNotification(Component sender, string name)
	{
		PostNotification(sender, name, null);
	}

	// Each live observer gets the message <name> with the Notification; destroyed ones are dropped.
	public void PostNotification(Component sender, string name, Hashtable data)
	{
		List<Component> list;
		if (!observers.TryGetValue(name, out list)) return;
		list.RemoveAll(o => o == null);
		var notification = new Notification(sender, name, data);
		foreach (Component observer in list.ToArray()) {
			if (observer != null) observer.SendMessage(name, notification, SendMessageOptions.DontRequireReceiver);
		}
	}
}
