using System.Collections.Generic;

/// <summary>
/// Sends the time-stop events to their receivers.
/// </summary>
public class TimedEventHandler
{
	public enum TIMEEVENT_TYPE
	{
		TIME_STOP, TIME_RESUME
	}

	public delegate void TimedEvent(System.EventArgs args);

	public class TimedEventArgs : System.EventArgs
	{
		public float time;
	}

	private Dictionary<TIMEEVENT_TYPE, TimedEvent> receivers = new Dictionary<TIMEEVENT_TYPE, TimedEvent>();

	private TimedEventHandler() { }

	public static TimedEventHandler GetInstance
	{
		get { return Singleton<TimedEventHandler>.GetInstance; }
	}

	public void RegisterEvent(TIMEEVENT_TYPE eventType, TimedEvent receiver)
	{
		TimedEvent registered;
		receivers.TryGetValue(eventType, out registered);
		receivers[eventType] = registered + receiver;
	}

	/// <summary>
	/// Sends the event to its receivers; a receiver whose object is gone is dropped.
	/// </summary>
	public void SendEvent(TIMEEVENT_TYPE eventType, TimedEventArgs args)
	{
		TimedEvent registered;
		if (!receivers.TryGetValue(eventType, out registered) || registered == null)
			return;
		foreach (TimedEvent receiver in registered.GetInvocationList())
		{
			if (receiver.Target is UnityEngine.Object && (UnityEngine.Object)receiver.Target == null)
				receivers[eventType] -= receiver;
			else
				receiver(args);
		}
	}
}
