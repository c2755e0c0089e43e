// Stand-in for the Unity engine (UnityEngine): MonoBehaviour with coroutines and Invoke, and the yield instructions.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		// Message bookkeeping of the player loop.
		internal bool msgAwoken;
		internal bool msgStarted;
		internal bool msgEnabled;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return World.StartCoroutine(this, routine, null);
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
			return World.StartCoroutine(this, routine, methodName);
		}

		public void StopCoroutine(string methodName)
		{
			World.StopCoroutines(this, methodName);
		}

		public void StopAllCoroutines()
		{
			World.StopCoroutines(this, null);
		}

		public void Invoke(string methodName, float time)
		{
			World.AddInvoke(this, methodName, time, -1f);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			World.AddInvoke(this, methodName, time, repeatRate);
		}

		public bool IsInvoking(string methodName)
		{
			return World.IsInvoking(this, methodName);
		}

		public void CancelInvoke()
		{
			World.CancelInvoke(this, null);
		}

		public void CancelInvoke(string methodName)
		{
			World.CancelInvoke(this, methodName);
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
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

		public float progress
		{
			get { return finished ? 1f : 0f; }
		}
	}
}
