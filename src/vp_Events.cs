using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// This object is just a shortcut to register global events. You can use this if you
/// don't care about unregistering events and don't like to create lifecycle components.
/// </summary>
public static class vp_GlobalEvent
{
	/// <summary>
	/// Every vp_GlobalEvent variant shares this one table keyed by event name. If a name is used
	/// with two callback signatures, the cast at lookup throws InvalidCastException.
	/// </summary>
	private static Hashtable m_Callbacks = vp_GlobalEventInternal.Callbacks;


	/// <summary>
	/// Add an event handler. Make sure that you call "Unregister" before destroying any object
	/// that defines a non-static event handler
	/// </summary>
	/// <param name="name">Name of the event to listen for</param>
	/// <param name="callback">Callback to invoke when the named event is received</param>
	public static void Register(string name, vp_GlobalCallback callback)
	{
		if (string.IsNullOrEmpty(name))
			throw new ArgumentNullException("name");
		if (callback == null)
			throw new ArgumentNullException("callback");

		// The indexer yields null for an unknown name, so the first Register creates the list.
		List<vp_GlobalCallback> list = (List<vp_GlobalCallback>)m_Callbacks[name];
		if (list == null)
		{
			list = new List<vp_GlobalCallback>();
			m_Callbacks.Add(name, list);
		}
		// Duplicates are allowed. A callback registered twice runs twice per Send, and each
		// Unregister removes only one copy.
		list.Add(callback);

	}


	/// <summary>
	/// Unregister an event. Make sure that you always call this before destroying an object
	/// that defines a non-static event handler
	/// </summary>
	/// <param name="name">Name of the event to no longer listen for</param>
	/// <param name="callback">Callback that was previously registered</param>
	public static void Unregister(string name, vp_GlobalCallback callback)
	{
		if (string.IsNullOrEmpty(name))
			throw new ArgumentNullException("name");
		if (callback == null)
			throw new ArgumentNullException("callback");

		List<vp_GlobalCallback> list = (List<vp_GlobalCallback>)m_Callbacks[name];
		if (list != null)
		{
			// Removing a callback that was never added is silent; only an unknown name throws. The
			// emptied list stays in the table, so a later Send with REQUIRE_LISTENER will not
			// throw for that name.
			list.Remove(callback);
		}
		else
		{
			throw vp_GlobalEventInternal.ShowUnregisterException(name);
		}
	}


	/// <summary>
	/// Send an event without any arguments
	/// </summary>
	/// <param name="name">Name of the event being sent</param>
	public static void Send(string name)
	{
		// By default, sending with no listeners is not an error.
		Send(name, vp_GlobalEventMode.DONT_REQUIRE_LISTENER);
	}

	/// <summary>
	/// Send an event without any arguments
	/// </summary>
	/// <param name="name">Name of the event being sent</param>
	/// <param name="mode">Defines whether this should this check for valid listeners or not</param>
	public static void Send(string name, vp_GlobalEventMode mode)
	{
		if (string.IsNullOrEmpty(name))
			throw new ArgumentNullException("name");

		List<vp_GlobalCallback> list = (List<vp_GlobalCallback>)m_Callbacks[name];
		if (list != null)
		{
			// Handlers run in registration order. A handler that registers or unregisters on the
			// same name during Send changes the list and makes foreach throw
			// InvalidOperationException.
			foreach (vp_GlobalCallback callback in list)
				callback();
		}
		else if (mode == vp_GlobalEventMode.REQUIRE_LISTENER)
		{
			throw vp_GlobalEventInternal.ShowSendException(name);
		}
	}
}



/// <summary>
/// Global with one member
/// </summary>
/// <typeparam name="T">member type</typeparam>
public static class vp_GlobalEvent<T>
{
	/// <summary>
	/// This is the same shared table, so this name must not also be used with another signature.
	/// </summary>
	private static Hashtable m_Callbacks = vp_GlobalEventInternal.Callbacks;


	public static void Register(string name, vp_GlobalCallback<T> callback)
	{
		if (string.IsNullOrEmpty(name))
			throw new ArgumentNullException("name");
		if (callback == null)
			throw new ArgumentNullException("callback");

		List<vp_GlobalCallback<T>> list = (List<vp_GlobalCallback<T>>)m_Callbacks[name];
		if (list == null)
		{
			list = new List<vp_GlobalCallback<T>>();
			m_Callbacks.Add(name, list);
		}
		list.Add(callback);
	}


	public static void Unregister(string name, vp_GlobalCallback<T> callback)
	{
		if (string.IsNullOrEmpty(name))
			throw new ArgumentNullException("name");
		if (callback == null)
			throw new ArgumentNullException("callback");

		List<vp_GlobalCallback<T>> list = (List<vp_GlobalCallback<T>>)m_Callbacks[name];
		if (list != null)
		{
			list.Remove(callback);
		}
		else
		{
			throw vp_GlobalEventInternal.ShowUnregisterException(name);
		}
	}

	public static void Send(string name, T arg1)
	{
		Send(name, arg1, vp_GlobalEventMode.DONT_REQUIRE_LISTENER);
	}

	public static void Send(string name, T arg1, vp_GlobalEventMode mode)
	{
		if (string.IsNullOrEmpty(name))
			throw new ArgumentNullException("name");
		// For a value-type T this test is always false. For reference types, a null argument is
		// rejected before any handler runs.
		if (arg1 == null)
			throw new ArgumentNullException("arg1");

		List<vp_GlobalCallback<T>> list = (List<vp_GlobalCallback<T>>)m_Callbacks[name];
		if (list != null)
		{
			foreach (vp_GlobalCallback<T> callback in list)
				callback(arg1);
		}
		else if (mode == vp_GlobalEventMode.REQUIRE_LISTENER)
		{
			throw vp_GlobalEventInternal.ShowSendException(name);
		}
	}
}



/// <summary>
/// Global with two members
/// </summary>
/// <typeparam name="T">member one type</typeparam>
/// <typeparam name="U">member two type</typeparam>
public static class vp_GlobalEvent<T, U>
{
	private static Hashtable m_Callbacks = vp_GlobalEventInternal.Callbacks;


	/// <summary>
	/// Add an event handler. Make sure that you call "Unregister" before destroying any object
	/// that defines a non-static event handler.
	/// </summary>
	/// <param name="name">Name of the event to listen for</param>
	/// <param name="callback">Callback to invoke when the named event is received</param>
	public static void Register(string name, vp_GlobalCallback<T, U> callback)
	{
		if (string.IsNullOrEmpty(name))
			throw new ArgumentNullException("name");
		if (callback == null)
			throw new ArgumentNullException("callback");

		List<vp_GlobalCallback<T, U>> list = (List<vp_GlobalCallback<T, U>>)m_Callbacks[name];
		if (list == null)
		{
			list = new List<vp_GlobalCallback<T, U>>();
			m_Callbacks.Add(name, list);
		}
		list.Add(callback);
	}


	/// <summary>
	/// Unregister an event. Make sure that you always call this before destroying an object
	/// that defines a non-static event handler.
	/// </summary>
	/// <param name="name">Name of the event to no longer listen for</param>
	/// <param name="callback">Callback that was previously registered</param>
	public static void Unregister(string name, vp_GlobalCallback<T, U> callback)
	{
		if (string.IsNullOrEmpty(name))
			throw new ArgumentNullException("name");
		if (callback == null)
			throw new ArgumentNullException("callback");

		List<vp_GlobalCallback<T, U>> list = (List<vp_GlobalCallback<T, U>>)m_Callbacks[name];
		if (list != null)
		{
			list.Remove(callback);
		}
		else
		{
			throw vp_GlobalEventInternal.ShowUnregisterException(name);
		}
	}


	/// <summary>
	/// Send a named event
	/// </summary>
	/// <param name="name">Name of the event being sent</param>
	/// <param name="arg1">Argument one being sent</param>
	/// <param name="arg2">Argument two being sent</param>
	public static void Send(string name, T arg1, U arg2)
	{
		Send(name, arg1, arg2, vp_GlobalEventMode.DONT_REQUIRE_LISTENER);
	}

	/// <summary>
	/// Send a named event
	/// </summary>
	/// <param name="name">Name of the event being sent</param>
	/// <param name="arg1">Argument one being sent</param>
	/// <param name="arg2">Argument two being sent</param>
	/// <param name="mode">Defines whether this should this check for valid listeners or not</param>
	public static void Send(string name, T arg1, U arg2, vp_GlobalEventMode mode)
	{
		if (string.IsNullOrEmpty(name))
			throw new ArgumentNullException("name");
		// Each argument is checked in order, and the first null one is named in the exception.
		if (arg1 == null)
			throw new ArgumentNullException("arg1");
		if (arg2 == null)
			throw new ArgumentNullException("arg2");

		List<vp_GlobalCallback<T, U>> list = (List<vp_GlobalCallback<T, U>>)m_Callbacks[name];
		if (list != null)
		{
			foreach (vp_GlobalCallback<T, U> callback in list)
				callback(arg1, arg2);
		}
		else if (mode == vp_GlobalEventMode.REQUIRE_LISTENER)
		{
			throw vp_GlobalEventInternal.ShowSendException(name);
		}
	}
}



/// <summary>
/// Global with three members
/// </summary>
/// <typeparam name="T">member one type</typeparam>
/// <typeparam name="U">member two type</typeparam>
/// <typeparam name="V">member three type</typeparam>
public static class vp_GlobalEvent<T, U, V>
{
	private static Hashtable m_Callbacks = vp_GlobalEventInternal.Callbacks;


	public static void Register(string name, vp_GlobalCallback<T, U, V> callback)
	{
		if (string.IsNullOrEmpty(name))
			throw new ArgumentNullException("name");
		if (callback == null)
			throw new ArgumentNullException("callback");

		List<vp_GlobalCallback<T, U, V>> list = (List<vp_GlobalCallback<T, U, V>>)m_Callbacks[name];
		if (list == null)
		{
			list = new List<vp_GlobalCallback<T, U, V>>();
			m_Callbacks.Add(name, list);
		}
		list.Add(callback);
	}


	public static void Unregister(string name, vp_GlobalCallback<T, U, V> callback)
	{
		if (string.IsNullOrEmpty(name))
			throw new ArgumentNullException("name");
		if (callback == null)
			throw new ArgumentNullException("callback");

		List<vp_GlobalCallback<T, U, V>> list = (List<vp_GlobalCallback<T, U, V>>)m_Callbacks[name];
		if (list != null)
		{
			list.Remove(callback);
		}
		else
		{
			throw vp_GlobalEventInternal.ShowUnregisterException(name);
		}
	}


	/// <summary>
	/// Send a named event
	/// </summary>
	/// <param name="name">Name of the event being sent</param>
	/// <param name="arg1">Argument one being sent</param>
	/// <param name="arg2">Argument two being sent</param>
	/// <param name="arg3">Argument three being sent</param>
	public static void Send(string name, T arg1, U arg2, V arg3)
	{
		Send(name, arg1, arg2, arg3, vp_GlobalEventMode.DONT_REQUIRE_LISTENER);
	}


	/// <summary>
	/// Send a named event
	/// </summary>
	/// <param name="name">Name of the event being sent</param>
	/// <param name="arg1">Argument one being sent</param>
	/// <param name="arg2">Argument two being sent</param>
	/// <param name="arg3">Argument three being sent</param>
	/// <param name="mode">Defines whether this event should check for valid listeners or not</param>
	public static void Send(string name, T arg1, U arg2, V arg3, vp_GlobalEventMode mode)
	{
		if (string.IsNullOrEmpty(name))
			throw new ArgumentNullException("name");
		if (arg1 == null)
			throw new ArgumentNullException("arg1");
		if (arg2 == null)
			throw new ArgumentNullException("arg2");
		if (arg3 == null)
			throw new ArgumentNullException("arg3");

		List<vp_GlobalCallback<T, U, V>> list = (List<vp_GlobalCallback<T, U, V>>)m_Callbacks[name];
		if (list != null)
		{
			foreach (vp_GlobalCallback<T, U, V> callback in list)
				callback(arg1, arg2, arg3);
		}
		else if (mode == vp_GlobalEventMode.REQUIRE_LISTENER)
		{
			throw vp_GlobalEventInternal.ShowSendException(name);
		}
	}
}



/// <summary>
/// Global with a return
/// </summary>
/// <typeparam name="R">return type</typeparam>
public static class vp_GlobalEventReturn<R>
{
	private static Hashtable m_Callbacks = vp_GlobalEventInternal.Callbacks;


	public static void Register(string name, vp_GlobalCallbackReturn<R> callback)
	{
		if (string.IsNullOrEmpty(name))
			throw new ArgumentNullException("name");
		if (callback == null)
			throw new ArgumentNullException("callback");

		List<vp_GlobalCallbackReturn<R>> list = (List<vp_GlobalCallbackReturn<R>>)m_Callbacks[name];
		if (list == null)
		{
			list = new List<vp_GlobalCallbackReturn<R>>();
			m_Callbacks.Add(name, list);
		}
		list.Add(callback);
	}


	public static void Unregister(string name, vp_GlobalCallbackReturn<R> callback)
	{
		if (string.IsNullOrEmpty(name))
			throw new ArgumentNullException("name");
		if (callback == null)
			throw new ArgumentNullException("callback");

		List<vp_GlobalCallbackReturn<R>> list = (List<vp_GlobalCallbackReturn<R>>)m_Callbacks[name];
		if (list != null)
		{
			list.Remove(callback);
		}
		else
		{
			throw vp_GlobalEventInternal.ShowUnregisterException(name);
		}
	}


	/// <summary>
	/// Send an event with a return value. If there are multiple event handlers, only the
	/// value from the last response is returned. Make sure that you call "Unregister" before
	/// destroying any object that defines a non-static event handler.
	/// </summary>
	/// <param name="name">Name of the event to send</param>
	/// <returns>A return value of the last event handler to respond</returns>
	public static R Send(string name)
	{
		return Send(name, vp_GlobalEventMode.DONT_REQUIRE_LISTENER);
	}


	/// <summary> 
	/// Send an event with a return value. If there are multiple event handlers, only the
	/// value from the last response is returned. Make sure that you call "Unregister" before
	/// destroying any object that defines a non-static event handler.
	/// </summary>
	/// <param name="name">Name of the event to send</param>
	/// <param name="mode">Defines whether this event should check for valid listeners or not</param>
	/// <returns>A return value of the last event handler to respond</returns>
	public static R Send(string name, vp_GlobalEventMode mode)
	{
		if (string.IsNullOrEmpty(name))
			throw new ArgumentNullException("name");

		List<vp_GlobalCallbackReturn<R>> list = (List<vp_GlobalCallbackReturn<R>>)m_Callbacks[name];
		if (list != null)
		{
			// Every handler runs, but only the last result is kept. With handlers returning 1 then
			// 2, Send returns 2. An emptied list returns default(R).
			R retVal = default(R);
			foreach (vp_GlobalCallbackReturn<R> callback in list)
				retVal = callback();
			return retVal;
		}
		else if (mode == vp_GlobalEventMode.REQUIRE_LISTENER)
		{
			throw vp_GlobalEventInternal.ShowSendException(name);
		}

		// When nobody listens and no listener is required, the caller gets default(R), which is
		// null or zero.
		return default(R);
	}
}
