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
}
