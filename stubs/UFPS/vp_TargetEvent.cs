// Stands in for UFPS vp_TargetEvent.cs: events sent to one object, with 0-3 arguments.
using System;
using System.Collections.Generic;

[Flags]
public enum vp_TargetEventOptions
{
	DontRequireReceiver = 1,
	RequireReceiver = 2,
}

/// <summary>
/// Callbacks per target object (by reference), event name and callback signature.
/// </summary>
internal static class vp_TargetEventTable
{
	private static readonly Dictionary<object, Dictionary<(string, Type), List<Delegate>>> m_Targets =
		new Dictionary<object, Dictionary<(string, Type), List<Delegate>>>(ReferenceEqualityComparer.Instance);

	internal static void Register(object target, string eventName, Delegate callback)
	{
		if (target == null)
			throw new ArgumentNullException("target");
		if (string.IsNullOrEmpty(eventName))
			throw new ArgumentNullException("eventName");
		if (callback == null)
			throw new ArgumentNullException("callback");

		if (!m_Targets.TryGetValue(target, out var events))
			m_Targets[target] = events = new Dictionary<(string, Type), List<Delegate>>();
		var key = (eventName, callback.GetType());
		if (!events.TryGetValue(key, out var list))
			events[key] = list = new List<Delegate>();
		list.Add(callback);
	}

	internal static void Unregister(object target, string eventName, Delegate callback)
	{
		if (target == null || eventName == null || callback == null)
			return;
		if (!m_Targets.TryGetValue(target, out var events))
			return;
		var key = (eventName, callback.GetType());
		if (!events.TryGetValue(key, out var list))
			return;
		list.Remove(callback);
		if (list.Count == 0)
			events.Remove(key);
		if (events.Count == 0)
			m_Targets.Remove(target);
	}

	/// <summary>
	/// A snapshot of the callbacks, so that handlers may register or unregister while it is sent.
	/// </summary>
	internal static T[] Get<T>(object target, string eventName, vp_TargetEventOptions options) where T : Delegate
	{
		if (string.IsNullOrEmpty(eventName))
			throw new ArgumentNullException("eventName");
		T[] result = null;
		if (target != null && m_Targets.TryGetValue(target, out var events) &&
			events.TryGetValue((eventName, typeof(T)), out var list) && list.Count > 0)
		{
			result = new T[list.Count];
			for (int i = 0; i < list.Count; i++)
				result[i] = (T)list[i];
		}
		if (result == null)
		{
			if ((options & vp_TargetEventOptions.RequireReceiver) != 0)
				throw new InvalidOperationException(string.Format("vp_TargetEvent: '{0}' has no receiver for the event '{1}' ({2}).", target, eventName, typeof(T)));
			return Array.Empty<T>();
		}
		return result;
	}
}

public static class vp_TargetEvent
{
	public static void Register(object target, string eventName, Action callback) { vp_TargetEventTable.Register(target, eventName, callback); }
	public static void Unregister(object target, string eventName, Action callback) { vp_TargetEventTable.Unregister(target, eventName, callback); }

	public static void Send(object target, string eventName, vp_TargetEventOptions options = vp_TargetEventOptions.DontRequireReceiver)
	{
		foreach (var callback in vp_TargetEventTable.Get<Action>(target, eventName, options))
			callback();
	}
}

public static class vp_TargetEvent<T>
{
	public static void Register(object target, string eventName, Action<T> callback) { vp_TargetEventTable.Register(target, eventName, callback); }
	public static void Unregister(object target, string eventName, Action<T> callback) { vp_TargetEventTable.Unregister(target, eventName, callback); }

	public static void Send(object target, string eventName, T arg, vp_TargetEventOptions options = vp_TargetEventOptions.DontRequireReceiver)
	{
		foreach (var callback in vp_TargetEventTable.Get<Action<T>>(target, eventName, options))
			callback(arg);
	}
}

public static class vp_TargetEvent<T, U>
{
	public static void Register(object target, string eventName, Action<T, U> callback) { vp_TargetEventTable.Register(target, eventName, callback); }
	public static void Unregister(object target, string eventName, Action<T, U> callback) { vp_TargetEventTable.Unregister(target, eventName, callback); }

	public static void Send(object target, string eventName, T arg1, U arg2, vp_TargetEventOptions options = vp_TargetEventOptions.DontRequireReceiver)
	{
		foreach (var callback in vp_TargetEventTable.Get<Action<T, U>>(target, eventName, options))
			callback(arg1, arg2);
	}
}

public static class vp_TargetEvent<T, U, V>
{
	public static void Register(object target, string eventName, Action<T, U, V> callback) { vp_TargetEventTable.Register(target, eventName, callback); }
	public static void Unregister(object target, string eventName, Action<T, U, V> callback) { vp_TargetEventTable.Unregister(target, eventName, callback); }

	public static void Send(object target, string eventName, T arg1, U arg2, V arg3, vp_TargetEventOptions options = vp_TargetEventOptions.DontRequireReceiver)
	{
		foreach (var callback in vp_TargetEventTable.Get<Action<T, U, V>>(target, eventName, options))
			callback(arg1, arg2, arg3);
	}
}
