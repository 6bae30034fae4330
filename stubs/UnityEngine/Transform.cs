// Stand-in for the Unity engine (UnityEngine): Transform and RectTransform, positions kept as plain
// values (a world position is the parent's plus the local position scaled by the parent's scale).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		internal void CopyFrom (Transform other)
		{
			localPosition = other.localPosition;
			localScale = other.localScale;
			localRotation = other.localRotation;
		}

		public Transform parent {
			get { return parentTransform; }
			set { SetParent (value, true); }
		}
		public void SetParent (Transform newParent) { SetParent (newParent, true); }
		public void SetParent (Transform newParent, bool worldPositionStays)
		{
			if (newParent == parentTransform) return;
			Vector3 world = position;
			Vector3 worldScale = lossyScale;
			var before = GameObject.ActiveStates (this);
			if (parentTransform != null) parentTransform.children.Remove (this);
			parentTransform = newParent;
			if (newParent != null) newParent.children.Add (this);
			if (worldPositionStays) {
				position = world;
				Vector3 ps = newParent == null ? Vector3.one : newParent.lossyScale;
				localScale = new Vector3 (Div (worldScale.x, ps.x), Div (worldScale.y, ps.y), Div (worldScale.z, ps.z));
			}
			GameObject.ApplyActivation (before);
		}
		static float Div (float a, float b) { return b == 0f ? a : a / b; }

		public Vector3 lossyScale {
			get {
				Vector3 s = localScale;
				for (Transform p = parentTransform; p != null; p = p.parentTransform) s = Vector3.Scale (s, p.localScale);
				return s;
			}
		}
		public Vector3 position {
			get {
				if (parentTransform == null) return localPosition;
				return parentTransform.position + Vector3.Scale (parentTransform.lossyScale, localPosition);
			}
			set {
				if (parentTransform == null) { localPosition = value; return; }
				Vector3 ps = parentTransform.lossyScale;
				Vector3 d = value - parentTransform.position;
				localPosition = new Vector3 (Div (d.x, ps.x), Div (d.y, ps.y), Div (d.z, ps.z));
			}
		}
		/// <summary>
		/// In this stub, rotation and eulerAngles are only the local values, and position ignores
		/// every parent's rotation. In Unity, parent rotations are composed into the world rotation
		/// and also turn the world position.
		/// </summary>
		public Quaternion rotation {
			get { return localRotation; }
			set { localRotation = value; }
		}
		public Vector3 localEulerAngles {
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler (value); }
		}
		public Vector3 eulerAngles {
			get { return localEulerAngles; }
			set { localEulerAngles = value; }
		}

		public Transform root {
			get {
				Transform t = this;
				while (t.parentTransform != null) t = t.parentTransform;
				return t;
			}
		}
		public int childCount { get { return children.Count; } }
		public Transform GetChild (int index) { return children[index]; }
		public Transform Find (string name)
		{
			Transform t = this;
			foreach (string part in name.Split ('/')) {
				t = t.children.FirstOrDefault (c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}
		public Transform FindChild (string name) { return Find (name); }
		public IEnumerator GetEnumerator () { return children.ToList ().GetEnumerator (); }

		/// <summary>This transform and every transform below it, depth first.</summary>
		internal IEnumerable<Transform> Hierarchy ()
		{
			yield return this;
			foreach (Transform c in children.ToList ())
				foreach (Transform t in c.Hierarchy ()) yield return t;
		}
	}

	public sealed class RectTransform : Transform
	{
		public Vector2 anchoredPosition;
		public Vector2 sizeDelta;
		public Vector2 pivot = new Vector2 (0.5f, 0.5f);
		public Rect rect { get { return new Rect (-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y); } }
	}
}
