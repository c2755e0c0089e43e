// Stand-in for the Unity engine (UnityEngine): Transform, the hierarchy and the local/world pose of a GameObject.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 localPos = Vector3.zero;
		Quaternion localRot = Quaternion.identity;
		Vector3 localScl = Vector3.one;

		public Vector3 localPosition
		{
			get { return localPos; }
			set { localPos = value; }
		}

		public Quaternion localRotation
		{
			get { return localRot; }
			set { localRot = value; }
		}

		public Vector3 localScale
		{
			get { return localScl; }
			set { localScl = value; }
		}

		public Vector3 position
		{
			get { return ReferenceEquals(parentT, null) ? localPos : parentT.TransformPoint(localPos); }
			set { localPos = ReferenceEquals(parentT, null) ? value : parentT.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return ReferenceEquals(parentT, null) ? localRot : parentT.rotation * localRot; }
			set { localRot = ReferenceEquals(parentT, null) ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		/// <summary>
		/// This multiplies the local scales up the parent chain and ignores rotation. Unity derives
		/// lossyScale from the world matrix, so under a rotated parent with non-uniform scale the
		/// two give different values, and TransformPoint here follows this product.
		/// </summary>
		public Vector3 lossyScale
		{
			get { return ReferenceEquals(parentT, null) ? localScl : Vector3.Scale(parentT.lossyScale, localScl); }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation(value); }
		}

		public Vector3 up
		{
			get { return rotation * Vector3.up; }
		}

		// ---- hierarchy ----

		public Transform parent
		{
			get { return parentT; }
			set { SetParent(value); }
		}

		// Keeps the world pose, as Unity's parent setter does.
		void SetParent(Transform newParent)
		{
			if (ReferenceEquals(newParent, null) == false)
			{
				for (Transform p = newParent; !ReferenceEquals(p, null); p = p.parentT)
				{
					if (ReferenceEquals(p, this))
					{
						Debug.LogError("Cannot set the parent of " + name + " to itself or one of its children.");
						return;
					}
				}
			}
			Vector3 worldPos = position;
			Quaternion worldRot = rotation;
			Vector3 worldScale = lossyScale;
			SetParentKeepLocal(newParent);
			rotation = worldRot;
			position = worldPos;
			if (!ReferenceEquals(newParent, null))
			{
				Vector3 ps = newParent.lossyScale;
				worldScale = new Vector3(ps.x != 0f ? worldScale.x / ps.x : worldScale.x, ps.y != 0f ? worldScale.y / ps.y : worldScale.y, ps.z != 0f ? worldScale.z / ps.z : worldScale.z);
			}
			localScl = worldScale;
			World.RefreshTree(gameObject);
		}

		internal void SetParentKeepLocal(Transform newParent)
		{
			if (!ReferenceEquals(parentT, null))
				parentT.children.Remove(this);
			parentT = newParent;
			if (!ReferenceEquals(newParent, null))
				newParent.children.Add(this);
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (!ReferenceEquals(t.parentT, null))
					t = t.parentT;
				return t;
			}
		}

		// Finds a descendant by a name path such as "a/b".
		public Transform Find(string name)
		{
			Transform current = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in current.children)
				{
					if (child.name == part)
					{
						next = child;
						break;
					}
				}
				if (next == null)
					return null;
				current = next;
			}
			return current;
		}

		// Unity 3/4 API.
		public Transform FindChild(string name)
		{
			return Find(name);
		}

		/// <summary>
		/// This walks a copy of the children taken when the loop starts, so children added or
		/// reparented during a foreach do not change what it visits. Unity's enumerator reads the
		/// live child list by index.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}

		// ---- moves ----

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 dir = worldPosition - position;
			if (dir.sqrMagnitude > 0f)
				rotation = Quaternion.LookRotation(dir);
		}

		// ---- space conversions ----

		public Vector3 TransformPoint(Vector3 position)
		{
			return rotation * Vector3.Scale(lossyScale, position) + this.position;
		}

		public Vector3 InverseTransformPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(rotation) * (position - this.position);
			Vector3 s = lossyScale;
			return new Vector3(s.x != 0f ? local.x / s.x : 0f, s.y != 0f ? local.y / s.y : 0f, s.z != 0f ? local.z / s.z : 0f);
		}

		public Vector3 InverseTransformDirection(Vector3 direction)
		{
			return Quaternion.Inverse(rotation) * direction;
		}
	}
}
