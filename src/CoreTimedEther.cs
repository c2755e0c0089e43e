using UnityEngine;
using System.Collections;

/// <summary>
/// A timed ether effect, for ETHER_TIME seconds of game time while CorePool counts it running: a
/// time stop holds the enemies and the wave script and tells the wave bar (TimedEventHandler's
/// TIME_STOP, then TIME_RESUME); a tower boost speeds up the towers' fire.
/// </summary>
public class CoreTimedEther
{
	public const float ETHER_TIME = 10f;

	public readonly ETHER_TYPE etherType;

	private CoreTimedEther(ETHER_TYPE etherType)
	{
		this.etherType = etherType;
	}

	public static CoreTimedEther CreateTimedEther(ETHER_TYPE etherType)
	{
		CoreTimedEther ether = new CoreTimedEther(etherType);
		CorePool.GetInstance.AddTimedEther(ether);
		ether.SendTimeEvent(TimedEventHandler.TIMEEVENT_TYPE.TIME_STOP);
		CoroutineHandler.Start_Coroutine(ether.Run());
		return ether;
	}

	private IEnumerator Run()
	{
		yield return new WaitForSeconds(ETHER_TIME);
		CorePool.GetInstance.RemoveTimedEther(this);
		SendTimeEvent(TimedEventHandler.TIMEEVENT_TYPE.TIME_RESUME);
	}

	private void SendTimeEvent(TimedEventHandler.TIMEEVENT_TYPE eventType)
	{
		if (etherType != ETHER_TYPE.TIME_STOP)
			return;
		TimedEventHandler.TimedEventArgs args = new TimedEventHandler.TimedEventArgs();
		args.time = ETHER_TIME;
		TimedEventHandler.GetInstance.SendEvent(eventType, args);
	}
}
