// Stand-in for the Unity engine (UnityEngine): MonoBehaviour with coroutines and Invoke, and the yield instructions.
using System.Collections;

namespace UnityEngine
{
	/// <summary>
	/// Coroutine starts, stops and Invoke calls are handed to World, which runs them. Each
	/// Coroutine holds the routine, owner and resume state that World reads.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		// Message bookkeeping of the player loop.
		internal bool msgAwoken;
		internal bool msgStarted;
		internal bool msgEnabled;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return World.StartCoroutine(this, routine);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			IEnumerator routine = World.CallForRoutine(this, methodName, value);
			if (routine == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return World.StartCoroutine(this, routine);
		}

		public void StopAllCoroutines()
		{
			World.StopCoroutines(this);
		}

		public void Invoke(string methodName, float time)
		{
			World.AddInvoke(this, methodName, time);
		}

		public bool IsInvoking(string methodName)
		{
			return World.IsInvoking(this, methodName);
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		internal object waitFor;
		internal int resumeFrame;
		internal float resumeTime;
		internal int resumeFixedStep;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool finished;

		public bool isDone
		{
			get { return finished; }
		}
	}
}
