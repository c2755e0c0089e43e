// Stand-in for the Unity engine (UnityEngine): GameObject, a named node with components, tag, layer and active state.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Each object keeps its components in a list, with a Transform added first. It joins
	/// World.objects unless it is built while World.templateDepth is above zero; such a template is
	/// never active and never found. While a component's constructor runs, AddComponent points
	/// World.constructingFor at the object, and then it registers MonoBehaviours with World.
	/// </summary>
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfFlag = true;
		internal bool isTemplate;
		internal bool keepOnLoad;
		readonly Transform t;
		string tagName = "Untagged";

		public int layer;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			isTemplate = World.templateDepth > 0;
			t = (Transform)AddComponent(typeof(Transform));
			if (!isTemplate)
				World.objects.Add(this);
		}

		public Transform transform
		{
			get { return t; }
		}

		public string tag
		{
			get { return tagName; }
			// This stub accepts any string as a tag, unlike Unity, which throws for a tag not
			// defined in its tag manager.
			set { tagName = value; }
		}

		public bool activeInHierarchy
		{
			get
			{
				if (destroyed || isTemplate || !activeSelfFlag)
					return false;
				return ReferenceEquals(t.parentT, null) || t.parentT.gameObject.activeInHierarchy;
			}
		}

		// Unity 3/4 API.
		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		public void SetActive(bool value)
		{
			activeSelfFlag = value;
			World.RefreshTree(this);
		}

		// Unity 3/4 API: sets the flag on the object and every descendant.
		public void SetActiveRecursively(bool state)
		{
			SetFlagRecursively(this, state);
			World.RefreshTree(this);
		}

		static void SetFlagRecursively(GameObject go, bool state)
		{
			go.activeSelfFlag = state;
			foreach (Transform child in go.transform.children)
				SetFlagRecursively(child.gameObject, state);
		}

		// ---- components ----

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			GameObject previous = World.constructingFor;
			World.constructingFor = this;
			Component c;
			try
			{
				c = (Component)Activator.CreateInstance(componentType, true);
			}
			finally
			{
				World.constructingFor = previous;
			}
			c.go = this;
			components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && !isTemplate)
			{
				World.behaviours.Add(mb);
				World.Refresh(mb);
			}
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
			{
				if (c is T && !c.destroyed)
					return (T)(object)c;
			}
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (type.IsInstanceOfType(c) && !c.destroyed)
					return c;
			}
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in components)
			{
				if (!c.destroyed && c.GetType().Name == type)
					return c;
			}
			return null;
		}

		public T GetComponentInChildren<T>()
		{
			if (!activeInHierarchy && !isTemplate)
				return default(T);
			T found = GetComponent<T>();
			if (found != null)
				return found;
			foreach (Transform child in t.children)
			{
				if (!child.gameObject.activeSelfFlag)
					continue;
				found = child.gameObject.GetComponentInChildren<T>();
				if (found != null)
					return found;
			}
			return default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> found = new List<T>();
			CollectInChildren(this, includeInactive, found);
			return found.ToArray();
		}

		static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !go.activeSelfFlag)
				return;
			foreach (Component c in go.components)
			{
				if (c is T && !c.destroyed)
					found.Add((T)(object)c);
			}
			foreach (Transform child in go.transform.children)
				CollectInChildren(child.gameObject, includeInactive, found);
		}

		// ---- messages ----

		public void SendMessage(string methodName)
		{
			World.SendMessage(this, methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			World.SendMessage(this, methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			World.SendMessage(this, methodName, value, options);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			World.SendMessage(this, methodName, null, options);
		}

		// ---- find ----

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string path = name.TrimStart('/');
				int cut = path.IndexOf('/');
				string rootName = cut < 0 ? path : path.Substring(0, cut);
				foreach (GameObject go in World.objects)
				{
					if (go.name != rootName || !ReferenceEquals(go.transform.parentT, null) || !go.activeInHierarchy)
						continue;
					if (cut < 0)
						return go;
					Transform found = go.transform.Find(path.Substring(cut + 1));
					if (found != null && found.gameObject.activeInHierarchy)
						return found.gameObject;
				}
				return null;
			}
			foreach (GameObject go in World.objects)
			{
				if (go.name == name && go.activeInHierarchy)
					return go;
			}
			return null;
		}

		public static GameObject FindWithTag(string tag)
		{
			foreach (GameObject go in World.objects)
			{
				// In this stub an undefined tag just finds nothing, unlike Unity, which throws.
				if (go.tagName == tag && go.activeInHierarchy)
					return go;
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in World.objects)
			{
				if (go.tagName == tag && go.activeInHierarchy)
					found.Add(go);
			}
			return found.ToArray();
		}
	}
}
