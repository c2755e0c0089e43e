// Stand-in for the Unity engine (UnityEngine): the base Object, with Unity's "destroyed equals null", Destroy, Instantiate and Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextInstanceId = 1;

		readonly int instanceId;
		string objectName = "";
		internal bool destroyed;

		public Object()
		{
			instanceId = nextInstanceId++;
		}

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		public int GetInstanceID()
		{
			return instanceId;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public override bool Equals(object other)
		{
			Object o = other as Object;
			if (ReferenceEquals(o, null) && other != null)
				return false;
			return this == o;
		}

		public override int GetHashCode()
		{
			return instanceId;
		}

		// A destroyed Object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed;
			bool bNull = ReferenceEquals(b, null) || b.destroyed;
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		// ---- Destroy ----

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if (ReferenceEquals(obj, null))
				return;
			World.QueueDestroy(obj, t);
		}

		public static void DestroyObject(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void DestroyObject(Object obj, float t)
		{
			Destroy(obj, t);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (ReferenceEquals(go, null) && target is Component)
				go = ((Component)target).gameObject;
			if (ReferenceEquals(go, null))
				return;
			go.transform.root.gameObject.keepOnLoad = true;
		}

		// ---- Instantiate ----

		public static Object Instantiate(Object original)
		{
			GameObject source = SourceOf(original);
			if (ReferenceEquals(source, null))
				return CloneAsset(original);
			return Clone(source, source.transform.position, source.transform.rotation)[original];
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = SourceOf(original);
			if (ReferenceEquals(source, null))
				return CloneAsset(original);
			return Clone(source, position, rotation)[original];
		}

		// The object tree an original stands for (its GameObject), or null for an asset.
		static GameObject SourceOf(Object original)
		{
			if (ReferenceEquals(original, null) || original.destroyed)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject;
			if (ReferenceEquals(source, null) && original is Component)
				source = ((Component)original).gameObject;
			return source;
		}

		static Object CloneAsset(Object original)
		{
			Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
			CopyFields(original, copy, original.GetType(), typeof(Object), new Dictionary<Object, Object>());
			copy.name = original.name + "(Clone)";
			return copy;
		}

		// Clones a GameObject tree: a new GameObject per node with a new instance of each component whose
		// serialized fields are copied (references into the cloned tree point at the clones); then Awake/OnEnable.
		static Dictionary<Object, Object> Clone(GameObject source, Vector3 position, Quaternion rotation)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<Component> sources = new List<Component>();
			World.BeginDeferred();
			try
			{
				GameObject root = CloneNode(source, map, sources);
				root.name = source.name + "(Clone)";
				root.transform.position = position;
				root.transform.rotation = rotation;
				foreach (Component c in sources)
				{
					Component copy = (Component)map[c];
					CopyFields(c, copy, c.GetType(), typeof(Object), map);
					Behaviour b = c as Behaviour;
					if (b != null)
						((Behaviour)copy).enabledFlag = b.enabledFlag;
				}
			}
			finally
			{
				World.EndDeferred();
			}
			return map;
		}

		static GameObject CloneNode(GameObject source, Dictionary<Object, Object> map, List<Component> sources)
		{
			GameObject go = new GameObject(source.name);
			go.activeSelfFlag = source.activeSelfFlag;
			go.tag = source.tag;
			go.layer = source.layer;
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components.ToArray())
			{
				if (c is Transform)
					continue;
				map[c] = go.AddComponent(c.GetType());
				sources.Add(c);
			}
			foreach (Transform child in source.transform.children.ToArray())
			{
				GameObject childCopy = CloneNode(child.gameObject, map, sources);
				childCopy.transform.SetParentKeepLocal(go.transform);
			}
			return go;
		}

		// Copies the fields Unity would serialize: public or [SerializeField] instance fields of game types, every
		// instance field of engine types (their state), stopping at the engine base classes.
		static void CopyFields(object from, object to, Type type, Type stopAt, Dictionary<Object, Object> map)
		{
			// Here any public or [SerializeField] field is copied whatever its type. So a
			// Dictionary, an interface field, a multidimensional array or an object of a class
			// without [Serializable] ends up shared by reference between the original and the
			// clone, or copied as an array. Unity does not serialize such fields, so its clone
			// keeps what its own field initializers give.
			for (Type t = type; t != null && t != stopAt && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				bool engineType = t.Namespace == "UnityEngine";
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType))
						continue;
					if (!engineType && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false))
						continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map));
				}
			}
		}

		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			if (value == null)
				return null;
			Object o = value as Object;
			if (!ReferenceEquals(o, null))
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			Array array = value as Array;
			if (array != null)
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++)
					copy.SetValue(CopyValue(array.GetValue(i), map), i);
				return copy;
			}
			Type vt = value.GetType();
			if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(vt);
				foreach (object item in (IList)value)
					list.Add(CopyValue(item, map));
				return list;
			}
			// A [Serializable] class of the game's is serialized by value: each clone gets its own.
			if (vt.IsClass && vt.IsDefined(typeof(SerializableAttribute), false) && !vt.FullName.StartsWith("System."))
			{
				object copy = Activator.CreateInstance(vt, true);
				CopyFields(value, copy, vt, typeof(object), map);
				return copy;
			}
			return value;
		}

		// ---- Find ----

		public static Object FindObjectOfType(Type type)
		{
			Object[] found = FindObjectsOfType(type);
			return found.Length > 0 ? found[0] : null;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in World.objects.ToArray())
			{
				if (!go.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType(go))
					found.Add(go);
				foreach (Component c in go.components)
				{
					if (type.IsInstanceOfType(c) && !c.destroyed)
						found.Add(c);
				}
			}
			return found.ToArray();
		}
	}
}
