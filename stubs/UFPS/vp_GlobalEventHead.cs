// Stands in for the cut-off head of UFPS vp_GlobalEvent.cs (delegates, mode, shared table, vp_GlobalEventReturn<T,R>); the rest is src/vp_Events.cs.
using System;
using System.Collections;
using System.Collections.Generic;

public delegate void vp_GlobalCallback();
public delegate void vp_GlobalCallback<T>(T arg1);
public delegate void vp_GlobalCallback<T, U>(T arg1, U arg2);
public delegate void vp_GlobalCallback<T, U, V>(T arg1, U arg2, V arg3);
public delegate R vp_GlobalCallbackReturn<R>();
public delegate R vp_GlobalCallbackReturn<T, R>(T arg1);

public enum vp_GlobalEventMode
{
	DONT_REQUIRE_LISTENER,
	REQUIRE_LISTENER
}

/// <summary>
/// The one table that every vp_GlobalEvent class shares: event name -> list of callbacks.
/// </summary>
public static class vp_GlobalEventInternal
{
	public static readonly Hashtable Callbacks = new Hashtable();

	public static UnregisterException ShowUnregisterException(string name)
	{
		return new UnregisterException(string.Format("Attempting to Unregister the event {0} but vp_GlobalEvent has not registered this event.", name));
	}

	public static SendException ShowSendException(string name)
	{
		return new SendException(string.Format("Attempting to Send the event {0} but vp_GlobalEvent has not registered this event.", name));
	}

	public class UnregisterException : Exception
	{
		public UnregisterException(string msg) : base(msg) { }
	}

	public class SendException : Exception
	{
		public SendException(string msg) : base(msg) { }
	}
}

/// <summary>
/// Global with one argument and a return
/// </summary>
/// <typeparam name="T">argument type</typeparam>
/// <typeparam name="R">return type</typeparam>
public static class vp_GlobalEventReturn<T, R>
{
	private static Hashtable m_Callbacks = vp_GlobalEventInternal.Callbacks;


	public static void Register(string name, vp_GlobalCallbackReturn<T, R> callback)
	{
		if (string.IsNullOrEmpty(name))
			throw new ArgumentNullException("name");
		if (callback == null)
			throw new ArgumentNullException("callback");

		List<vp_GlobalCallbackReturn<T, R>> list = (List<vp_GlobalCallbackReturn<T, R>>)m_Callbacks[name];
		if (list == null)
		{
			list = new List<vp_GlobalCallbackReturn<T, R>>();
			m_Callbacks.Add(name, list);
		}
		list.Add(callback);
	}


	public static void Unregister(string name, vp_GlobalCallbackReturn<T, R> callback)
	{
		if (string.IsNullOrEmpty(name))
			throw new ArgumentNullException("name");
		if (callback == null)
			throw new ArgumentNullException("callback");

		List<vp_GlobalCallbackReturn<T, R>> list = (List<vp_GlobalCallbackReturn<T, R>>)m_Callbacks[name];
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
	/// Send an event with one argument and a return value. If there are several handlers,
	/// the value of the last one to respond is returned.
	/// </summary>
	public static R Send(string name, T arg1)
	{
		return Send(name, arg1, vp_GlobalEventMode.DONT_REQUIRE_LISTENER);
	}


	public static R Send(string name, T arg1, vp_GlobalEventMode mode)
	{
		if (string.IsNullOrEmpty(name))
			throw new ArgumentNullException("name");
		if (arg1 == null)
			throw new ArgumentNullException("arg1");

		List<vp_GlobalCallbackReturn<T, R>> list = (List<vp_GlobalCallbackReturn<T, R>>)m_Callbacks[name];
		if (list != null)
		{
			R retVal = default(R);
			foreach (vp_GlobalCallbackReturn<T, R> callback in list)
				retVal = callback(arg1);
			return retVal;
		}
		else if (mode == vp_GlobalEventMode.REQUIRE_LISTENER)
		{
			throw vp_GlobalEventInternal.ShowSendException(name);
		}

		return default(R);
	}
}
