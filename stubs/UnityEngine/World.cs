// Stand-in for the Unity engine (UnityEngine): World, the engine's state (objects, messages, coroutines, invokes, destroys, scene loads).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class World
	{
		sealed class InvokeEntry
		{
			public MonoBehaviour owner;
			public string methodName;
			public float due;
			public bool cancelled;
		}

		sealed class PendingDestroy
		{
			public Object target;
			public float due;
		}

		internal sealed class PendingLoad
		{
			public string name;
			public bool additive;
			public AsyncOperation operation;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<PendingLoad> pendingLoads = new List<PendingLoad>();
		internal static GameObject constructingFor;
		internal static int templateDepth;
		internal static string loadedLevelName = "";

		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		static readonly List<PendingDestroy> destroys = new List<PendingDestroy>();
		static readonly List<MonoBehaviour> deferred = new List<MonoBehaviour>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<string> sceneOrder = new List<string>();
		static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
		static int deferDepth;
		static bool inEndOfFrame;
		static int fixedStep;
		static float fixedAccumulator;

		internal static void Reset()
		{
			deferDepth = 0;
			deferred.Clear();
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.destroyed && ReferenceEquals(go.transform.parentT, null))
					DestroyGameObject(go);
			}
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			invokes.Clear();
			destroys.Clear();
			pendingLoads.Clear();
			scenes.Clear();
			sceneOrder.Clear();
			constructingFor = null;
			templateDepth = 0;
			loadedLevelName = "";
			inEndOfFrame = false;
			fixedStep = 0;
			fixedAccumulator = 0f;
		}

		// ---- frame ----

		internal static void Frame(float deltaTime)
		{
			if (deltaTime < 0f)
				deltaTime = 0f;
			Input.NextFrame();
			Time.frameCountValue++;
			Time.deltaTimeValue = deltaTime * Time.timeScale;
			Time.timeValue += Time.deltaTimeValue;

			Settle();
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (!mb.destroyed && mb.msgEnabled && !mb.msgStarted)
					DoStart(mb);
			}

			float frameDelta = Time.deltaTimeValue;
			fixedAccumulator += frameDelta;
			// Nothing caps the fixed steps per frame here, so a long frame runs as many
			// FixedUpdates as fit, where Unity stops at Time.maximumDeltaTime. Time.time also
			// stays at the frame's time, already advanced by the whole frame, while Unity returns
			// Time.fixedTime inside FixedUpdate.
			while (Time.fixedDeltaTime > 0f && fixedAccumulator >= Time.fixedDeltaTime)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.deltaTimeValue = Time.fixedDeltaTime;
				CallAll("FixedUpdate");
				Physics.Simulate();
				fixedStep++;
				ResumeCoroutines(0);
			}
			Time.deltaTimeValue = frameDelta;

			CallAll("Update");
			RunInvokes();
			ResumeCoroutines(1);
			CallAll("LateUpdate");
			AudioSource.AdvanceAll(deltaTime);
			// OnGUI is called once per frame here. Unity calls it at least twice a frame, for
			// layout and repaint, and again for each input event.
			CallAll("OnGUI");
			inEndOfFrame = true;
			ResumeCoroutines(2);
			inEndOfFrame = false;
			Settle();
		}

		// End-of-frame work: due destroys, then scene loads, then what the loaded scenes' Awake destroyed.
		internal static void Settle()
		{
			ProcessDestroys();
			if (pendingLoads.Count == 0)
				return;
			ProcessLoads();
			ProcessDestroys();
		}

		static void CallAll(string message)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.destroyed || !mb.msgEnabled)
					continue;
				if (!mb.msgStarted)
				{
					// Scripts that came to life during this frame start before their first Update.
					if (message != "Update")
						continue;
					DoStart(mb);
					if (mb.destroyed || !mb.msgEnabled)
						continue;
				}
				Call(mb, message);
			}
		}

		static void DoStart(MonoBehaviour mb)
		{
			mb.msgStarted = true;
			Call(mb, "Start");
		}

		// ---- messages ----

		// The method of that name on the most-derived class declaring it (public or private) with paramCount
		// parameters; unless strict, one with the other count (0 or 1) does when there is none.
		internal static MethodInfo FindMethod(Type type, string name, int paramCount, bool strict)
		{
			string key = type.AssemblyQualifiedName + "|" + name + "|" + paramCount + "|" + strict;
			MethodInfo found;
			if (methodCache.TryGetValue(key, out found))
				return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition)
						continue;
					int count = m.GetParameters().Length;
					if (count == paramCount)
						found = m;
					else if (count <= 1 && !strict && found == null)
						found = m;
				}
			}
			methodCache[key] = found;
			return found;
		}

		internal static void Call(MonoBehaviour mb, string message)
		{
			MethodInfo m = FindMethod(mb.GetType(), message, 0, true);
			if (m != null)
				InvokeMethod(mb, m, null);
		}

		// Calls the method; an IEnumerator result runs as a coroutine; exceptions are logged.
		static void InvokeMethod(MonoBehaviour mb, MethodInfo m, object value)
		{
			try
			{
				object[] args = null;
				ParameterInfo[] parameters = m.GetParameters();
				if (parameters.Length == 1)
				{
					Type pt = parameters[0].ParameterType;
					args = new object[] { value == null && pt.IsValueType ? Activator.CreateInstance(pt) : value };
				}
				// Here any message that returns an IEnumerator becomes a coroutine, Awake and
				// Update included. Unity does this only for messages such as Start and reports an
				// error for an Update coroutine.
				IEnumerator routine = m.Invoke(mb, args) as IEnumerator;
				if (routine != null)
					StartCoroutine(mb, routine);
			}
			catch (Exception e)
			{
				Report(e);
			}
		}

		internal static void Report(Exception e)
		{
			while (e is TargetInvocationException && e.InnerException != null)
				e = e.InnerException;
			PlayerLoop.Exceptions.Add(e);
			Debug.LogException(e);
		}

		internal static void SendMessage(GameObject go, string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			if (go.activeInHierarchy)
			{
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null)
						continue;
					MethodInfo m = FindMethod(mb.GetType(), methodName, value != null ? 1 : 0, false);
					if (m == null)
						continue;
					received = true;
					InvokeMethod(mb, m, value);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// ---- activation (Awake, OnEnable, OnDisable) ----

		internal static void BeginDeferred()
		{
			deferDepth++;
		}

		// Runs the Awake/OnEnable calls held back while a scene or a clone was being built.
		internal static void EndDeferred()
		{
			if (--deferDepth > 0)
				return;
			MonoBehaviour[] pending = deferred.ToArray();
			deferred.Clear();
			foreach (MonoBehaviour mb in pending)
				Refresh(mb);
		}

		internal static void Refresh(MonoBehaviour mb)
		{
			if (deferDepth > 0)
			{
				deferred.Add(mb);
				return;
			}
			if (mb.destroyed)
				return;
			bool goActive = mb.go.activeInHierarchy;
			if (goActive && !mb.msgAwoken)
			{
				mb.msgAwoken = true;
				Call(mb, "Awake");
				if (mb.destroyed)
					return;
				goActive = mb.go.activeInHierarchy;
			}
			bool on = goActive && mb.enabledFlag;
			if (on && !mb.msgEnabled)
			{
				mb.msgEnabled = true;
				Call(mb, "OnEnable");
			}
			else if (!on && mb.msgEnabled)
			{
				mb.msgEnabled = false;
				Call(mb, "OnDisable");
			}
			if (!mb.go.activeInHierarchy)
				StopCoroutines(mb);
		}

		internal static void RefreshTree(GameObject go)
		{
			if (go.isTemplate || go.destroyed)
				return;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null)
					Refresh(mb);
			}
			foreach (Transform child in go.transform.children.ToArray())
				RefreshTree(child.gameObject);
		}

		// ---- destroy ----

		internal static void QueueDestroy(Object target, float delay)
		{
			PendingDestroy entry = new PendingDestroy();
			entry.target = target;
			entry.due = delay > 0f ? Time.time + delay : -1f;
			destroys.Add(entry);
		}

		static void ProcessDestroys()
		{
			for (int pass = 0; pass < 100; pass++)
			{
				List<PendingDestroy> due = destroys.FindAll(d => d.due < 0f || Time.time >= d.due);
				if (due.Count == 0)
					return;
				destroys.RemoveAll(d => due.Contains(d));
				foreach (PendingDestroy d in due)
					DestroyNow(d.target);
			}
		}

		internal static void DestroyNow(Object target)
		{
			if (target.destroyed)
				return;
			GameObject go = target as GameObject;
			Component component = target as Component;
			if (go != null)
			{
				DestroyGameObject(go);
			}
			else if (target is Transform)
			{
				Debug.LogError("Can't destroy Transform component of '" + target.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
			}
			else if (component != null)
			{
				MonoBehaviour mb = component as MonoBehaviour;
				if (mb != null)
				{
					if (mb.msgEnabled)
					{
						mb.msgEnabled = false;
						Call(mb, "OnDisable");
					}
					StopCoroutines(mb);
					CancelInvoke(mb);
					if (mb.msgAwoken)
						Call(mb, "OnDestroy");
					behaviours.Remove(mb);
				}
				component.destroyed = true;
				component.go.components.Remove(component);
			}
			else
			{
				target.destroyed = true;
			}
		}

		static void DestroyGameObject(GameObject root)
		{
			if (root.isTemplate)
			{
				Debug.LogError("Destroying assets is not permitted to avoid data loss.");
				return;
			}
			List<GameObject> tree = new List<GameObject>();
			Collect(root, tree);
			foreach (GameObject go in tree)
			{
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb.msgEnabled)
					{
						mb.msgEnabled = false;
						Call(mb, "OnDisable");
					}
				}
			}
			foreach (GameObject go in tree)
			{
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null)
						continue;
					StopCoroutines(mb);
					CancelInvoke(mb);
					if (mb.msgAwoken && !mb.destroyed)
						Call(mb, "OnDestroy");
				}
			}
			foreach (GameObject go in tree)
			{
				foreach (Component c in go.components)
				{
					c.destroyed = true;
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null)
						behaviours.Remove(mb);
				}
				go.destroyed = true;
				objects.Remove(go);
			}
			if (!ReferenceEquals(root.transform.parentT, null))
				root.transform.parentT.children.Remove(root.transform);
		}

		static void Collect(GameObject go, List<GameObject> tree)
		{
			if (go.destroyed)
				return;
			tree.Add(go);
			foreach (Transform child in go.transform.children.ToArray())
				Collect(child.gameObject, tree);
		}

		// ---- scenes ----

		internal static void RegisterScene(string name, Action build)
		{
			if (!scenes.ContainsKey(name))
				sceneOrder.Add(name);
			scenes[name] = build;
		}

		internal static string SceneName(int index)
		{
			return index >= 0 && index < sceneOrder.Count ? sceneOrder[index] : "(" + index + ")";
		}

		// An unknown name logs an error like Unity and loads nothing.
		internal static AsyncOperation QueueLoad(string name, bool additive)
		{
			if (name == null || !scenes.ContainsKey(name))
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return null;
			}
			PendingLoad load = new PendingLoad();
			load.name = name;
			load.additive = additive;
			load.operation = new AsyncOperation();
			pendingLoads.Add(load);
			return load.operation;
		}

		// A non-additive load destroys every object not kept by DontDestroyOnLoad, then runs the scene builder.
		static void ProcessLoads()
		{
			while (pendingLoads.Count > 0)
			{
				PendingLoad load = pendingLoads[0];
				pendingLoads.RemoveAt(0);
				if (!load.additive)
				{
					foreach (GameObject go in objects.ToArray())
					{
						if (!go.destroyed && ReferenceEquals(go.transform.parentT, null) && !go.keepOnLoad)
							DestroyGameObject(go);
					}
					loadedLevelName = load.name;
				}
				BeginDeferred();
				try
				{
					scenes[load.name]();
				}
				catch (Exception e)
				{
					Report(e);
				}
				finally
				{
					EndDeferred();
				}
				load.operation.finished = true;
			}
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null)
				throw new NullReferenceException("routine is null");
			if (owner.destroyed || !owner.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine();
			co.owner = owner;
			co.routine = routine;
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static IEnumerator CallForRoutine(MonoBehaviour mb, string methodName, object value)
		{
			MethodInfo m = FindMethod(mb.GetType(), methodName, value != null ? 1 : 0, false);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
				return null;
			object[] args = m.GetParameters().Length == 1 ? new object[] { value } : null;
			try
			{
				return (IEnumerator)m.Invoke(mb, args);
			}
			catch (TargetInvocationException e)
			{
				Report(e);
				return null;
			}
		}

		// Runs the coroutine to its next yield and records what it waits for.
		static void Advance(Coroutine co)
		{
			if (co.done)
				return;
			if (co.owner.destroyed || !co.owner.go.activeInHierarchy)
			{
				co.done = true;
				return;
			}
			bool more;
			try
			{
				more = co.routine.MoveNext();
			}
			catch (Exception e)
			{
				Report(e);
				more = false;
			}
			if (co.done)
				return;
			if (!more)
			{
				Finish(co);
				return;
			}
			object wait = co.routine.Current;
			co.resumeFrame = Time.frameCount + 1;
			IEnumerator nested = wait as IEnumerator;
			if (wait is WaitForSeconds)
				co.resumeTime = Time.time + ((WaitForSeconds)wait).seconds;
			else if (wait is WaitForEndOfFrame)
				co.resumeFrame = inEndOfFrame ? Time.frameCount + 1 : Time.frameCount;
			else if (wait is WaitForFixedUpdate)
				co.resumeFixedStep = fixedStep + 1;
			else if (nested != null)
				wait = StartCoroutine(co.owner, nested);
			co.waitFor = wait;
		}

		// A finished coroutine lets the coroutines that wait for it go on at once.
		static void Finish(Coroutine co)
		{
			co.done = true;
			foreach (Coroutine other in coroutines.ToArray())
			{
				if (!other.done && ReferenceEquals(other.waitFor, co))
					Advance(other);
			}
		}

		// phase 0: after a FixedUpdate; 1: after Update; 2: end of frame.
		static void ResumeCoroutines(int phase)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done)
					continue;
				object wait = co.waitFor;
				bool ready;
				if (phase == 0)
					ready = wait is WaitForFixedUpdate && fixedStep >= co.resumeFixedStep;
				else if (phase == 2)
					ready = wait is WaitForEndOfFrame && Time.frameCount >= co.resumeFrame;
				else if (wait is WaitForFixedUpdate || wait is WaitForEndOfFrame || Time.frameCount < co.resumeFrame)
					ready = false;
				else if (wait is WaitForSeconds)
					ready = Time.time >= co.resumeTime;
				else if (wait is AsyncOperation)
					ready = ((AsyncOperation)wait).isDone;
				else if (wait is Coroutine)
					ready = ((Coroutine)wait).done;
				else
					ready = true;
				if (ready)
					Advance(co);
			}
			coroutines.RemoveAll(c => c.done);
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in coroutines)
			{
				if (ReferenceEquals(co.owner, owner))
					co.done = true;
			}
		}

		// ---- invokes ----

		internal static void AddInvoke(MonoBehaviour owner, string methodName, float time)
		{
			if (FindMethod(owner.GetType(), methodName, 0, true) == null)
			{
				Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + methodName + " couldn't be called.");
				return;
			}
			InvokeEntry entry = new InvokeEntry();
			entry.owner = owner;
			entry.methodName = methodName;
			entry.due = Time.time + time;
			invokes.Add(entry);
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry entry in invokes.ToArray())
			{
				if (entry.cancelled)
					continue;
				if (entry.owner.destroyed)
				{
					entry.cancelled = true;
					continue;
				}
				if (Time.time < entry.due)
					continue;
				entry.cancelled = true;
				Call(entry.owner, entry.methodName);
			}
			invokes.RemoveAll(e => e.cancelled);
		}

		internal static bool IsInvoking(MonoBehaviour owner, string methodName)
		{
			foreach (InvokeEntry entry in invokes)
			{
				if (!entry.cancelled && ReferenceEquals(entry.owner, owner) && (methodName == null || entry.methodName == methodName))
					return true;
			}
			return false;
		}

		internal static void CancelInvoke(MonoBehaviour owner)
		{
			foreach (InvokeEntry entry in invokes)
			{
				if (ReferenceEquals(entry.owner, owner))
					entry.cancelled = true;
			}
		}
	}
}
