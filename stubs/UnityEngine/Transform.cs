// Stand-in for the Unity engine (UnityEngine): the transform hierarchy with local position, rotation and scale.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public partial class Transform : Component, IEnumerable
	{
		/// <summary>
		/// Keeps each transform's local position, rotation and scale along with its parent. World
		/// values are worked out by walking up the parents. Destroyed children are skipped when
		/// children are counted, indexed, found or enumerated.
		/// </summary>
		internal Transform parentValue;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }

		public Quaternion localRotation { get; set; } = Quaternion.identity;

		public Vector3 localScale { get; set; } = Vector3.one;

		public Transform parent
		{
			get { return parentValue; }
			set
			{
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				if ((object)parentValue != null) parentValue.children.Remove(this);
				parentValue = value;
				if ((object)value != null) value.children.Add(this);
				// Only world position and rotation are kept on reparenting here, unlike Unity,
				// which also keeps world scale where it can.
				position = worldPosition;
				rotation = worldRotation;
			}
		}

		public void SetParent(Transform value, bool worldPositionStays)
		{
			if (worldPositionStays) parent = value;
			else SetParentLocal(value);
		}

		/// <summary>Sets the parent keeping the local values (as a scene file's hierarchy does).</summary>
		internal void SetParentLocal(Transform value)
		{
			if ((object)parentValue != null) parentValue.children.Remove(this);
			parentValue = value;
			if ((object)value != null) value.children.Add(this);
		}

		public Transform root { get { return (object)parentValue == null ? this : parentValue.root; } }

		public Vector3 position
		{
			get { return (object)parentValue == null ? localPosition : parentValue.TransformPoint(localPosition); }
			set { localPosition = (object)parentValue == null ? value : parentValue.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return (object)parentValue == null ? localRotation : parentValue.rotation * localRotation; }
			set { localRotation = (object)parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value; }
		}

		public Vector3 lossyScale
		{
			get { return (object)parentValue == null ? localScale : Vector3.Scale(parentValue.lossyScale, localScale); }
		}

		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 world = localRotation * Vector3.Scale(localScale, p) + localPosition;
			return (object)parentValue == null ? world : parentValue.TransformPoint(world);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if ((object)parentValue != null) p = parentValue.InverseTransformPoint(p);
			Vector3 local = Quaternion.Inverse(localRotation) * (p - localPosition);
			return new Vector3(Divide(local.x, localScale.x), Divide(local.y, localScale.y), Divide(local.z, localScale.z));
		}

		private static float Divide(float a, float b) { return b == 0 ? 0 : a / b; }

		public void Translate(Vector3 translation) { position = position + rotation * translation; }

		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }

		public void Rotate(Vector3 eulerAngles) { localRotation = localRotation * Quaternion.Euler(eulerAngles); }

		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }

		public int childCount { get { return LiveChildren().Count; } }

		public Transform GetChild(int index) { return LiveChildren()[index]; }

		/// <summary>A child by name, or a path of names separated by '/'.</summary>
		public Transform Find(string name)
		{
			Transform current = this;
			foreach (string part in name.Split('/'))
			{
				current = current.LiveChildren().FirstOrDefault(c => c.name == part);
				if ((object)current == null) return null;
			}
			return current;
		}

		public Transform FindChild(string name) { return Find(name); }

		internal List<Transform> LiveChildren() { return children.Where(c => !c.destroyed).ToList(); }

		public IEnumerator GetEnumerator() { return LiveChildren().GetEnumerator(); }
	}
}
