// Stand-in for Unity's UnityEngine.GameObject and Transform (not Unity's code): hierarchy, active state, components, placeholders.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityStandIn;

namespace UnityEngine
{
	/// <summary>
	/// Game objects keep their components in a list whose first entry is their own Transform, and
	/// objects built through the public constructors are added to the shared Engine.objects list
	/// that the static Find methods scan. Being active in the hierarchy requires the object to be
	/// in the scene, not destroyed, and active all the way up its parent chain. SetActive and
	/// SetParent both pass the changed object to Engine.RefreshTree. Objects flagged as
	/// placeholders answer lookups for missing components and children by having Engine create
	/// them.
	/// </summary>
	public sealed class GameObject : Object
	{
		internal Transform tf;
		internal readonly List<Component> comps = new List<Component>();
		internal bool selfActive = true, inScene, placeholder, named, keep;
		internal int fillDepth;
		string tagName = "Untagged";

		public GameObject() : this("New Game Object", true) { }
		public GameObject(string name) : this(name, true) { }
		public GameObject(string name, params Type[] components) : this(name, true) { foreach (Type t in components) AddComponent(t); }

		internal GameObject(string name, bool scene)
		{
			this.name = name;
			inScene = scene;
			tf = new Transform();
			tf.go = this;
			comps.Add(tf);
			if (scene) Engine.objects.Add(this);
		}

		public Transform transform { get { return tf; } }
		public GameObject gameObject { get { return this; } }
		public int layer { get; set; }
		public bool isStatic { get; set; }
		/// <summary>
		/// Gives the active scene for every object, whereas Unity gives the scene the object
		/// belongs to.
		/// </summary>
		public Scene scene { get { return SceneManager.GetActiveScene(); } }
		/// <summary>
		/// Any string is accepted as a tag here, and null becomes "Untagged"; Unity throws a
		/// UnityException when the tag is not defined in the tag manager.
		/// </summary>
		public string tag { get { return tagName; } set { tagName = value ?? "Untagged"; } }
		public bool CompareTag(string tag) { return tagName == tag; }

		public bool activeSelf { get { return selfActive; } }
		public bool activeInHierarchy { get { return inScene && !destroyed && ChainActive(); } }
		internal bool ChainActive() { for (Transform t = tf; t != null; t = t.parentTf) if (!t.go.selfActive) return false; return true; }
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public void SetActive(bool value)
		{
			if (selfActive == value || destroyed) return;
			selfActive = value;
			Engine.RefreshTree(this);
		}

		public T AddComponent<T>() where T : Component { return (T)Engine.AddComponent(this, typeof(T), false); }
		public Component AddComponent(Type componentType) { return Engine.AddComponent(this, componentType, false); }

		internal Component Find(Type type)
		{
			foreach (Component c in comps) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}

		public Component GetComponent(Type type)
		{
			Component c = Find(type);
			// On a placeholder object, a missing component is created by Engine instead of
			// returning null; Unity returns null when no component of that type exists.
			if (c == null && placeholder) c = Engine.PlaceholderComponent(this, type);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(string type)
		{
			foreach (Component c in comps) if (c.GetType().Name == type && !c.destroyed) return c;
			return null;
		}

		public Component[] GetComponents(Type type) { List<Component> l = new List<Component>(); Collect(type, l); return l.ToArray(); }
		public T[] GetComponents<T>() { List<Component> l = new List<Component>(); Collect(typeof(T), l); return l.ConvertAll(c => (T)(object)c).ToArray(); }
		public void GetComponents<T>(List<T> results) { results.Clear(); List<Component> l = new List<Component>(); Collect(typeof(T), l); foreach (Component c in l) results.Add((T)(object)c); }

		internal void Collect(Type type, List<Component> l) { foreach (Component c in comps) if (type.IsInstanceOfType(c) && !c.destroyed) l.Add(c); }

		internal void CollectChildren(Type type, bool includeInactive, List<Component> l, bool firstOnly)
		{
			if (!includeInactive && !activeInHierarchy && inScene) return;
			Collect(type, l);
			if (firstOnly && l.Count > 0) return;
			foreach (Transform t in tf.children.ToArray())
			{
				t.go.CollectChildren(type, includeInactive, l, firstOnly);
				if (firstOnly && l.Count > 0) return;
			}
		}

		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			List<Component> l = new List<Component>();
			CollectChildren(type, includeInactive, l, true);
			if (l.Count > 0) return l[0];
			// The same placeholder rule as GetComponent applies here, whereas Unity returns null
			// when nothing in the object or its children matches.
			return placeholder ? Engine.PlaceholderComponent(this, type) : null;
		}

		public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T), false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }

		public Component[] GetComponentsInChildren(Type type, bool includeInactive) { List<Component> l = new List<Component>(); CollectChildren(type, includeInactive, l, false); return l.ToArray(); }
		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)(object)c); }
		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); results.AddRange(GetComponentsInChildren<T>(includeInactive)); }
		public void GetComponentsInChildren<T>(List<T> results) { GetComponentsInChildren(false, results); }

		public Component GetComponentInParent(Type type)
		{
			for (Transform t = tf; t != null; t = t.parentTf)
			{
				if (!t.go.activeInHierarchy && inScene) continue;
				Component c = t.go.Find(type);
				if (c != null) return c;
			}
			return null;
		}

		public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }

		public Component[] GetComponentsInParent(Type type, bool includeInactive)
		{
			List<Component> l = new List<Component>();
			for (Transform t = tf; t != null; t = t.parentTf) if (includeInactive || t.go.activeInHierarchy || !inScene) t.go.Collect(type, l);
			return l.ToArray();
		}

		public T[] GetComponentsInParent<T>() { return GetComponentsInParent<T>(false); }
		public T[] GetComponentsInParent<T>(bool includeInactive) { return Array.ConvertAll(GetComponentsInParent(typeof(T), includeInactive), c => (T)(object)c); }

		public void SendMessage(string methodName) { Engine.SendMessage(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { Engine.SendMessage(this, methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { Engine.SendMessage(this, methodName, null, false, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Engine.SendMessage(this, methodName, value, true, options); }
		public void BroadcastMessage(string methodName) { Engine.Broadcast(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter) { Engine.Broadcast(this, methodName, parameter, true, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { Engine.Broadcast(this, methodName, null, false, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { Engine.Broadcast(this, methodName, parameter, true, options); }
		public void SendMessageUpwards(string methodName) { Engine.Upwards(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, object value) { Engine.Upwards(this, methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { Engine.Upwards(this, methodName, null, false, options); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { Engine.Upwards(this, methodName, value, true, options); }

		public static GameObject Find(string name)
		{
			if (name == null) return null;
			string[] parts = name.TrimStart('/').Split('/');
			foreach (GameObject go in Engine.objects.ToArray())
			{
				if (go.destroyed || go.name != parts[parts.Length - 1] || !go.activeInHierarchy) continue;
				Transform t = go.tf;
				bool ok = true;
				for (int i = parts.Length - 2; i >= 0 && ok; i--)
				{
					t = t.parentTf;
					ok = t != null && t.go.name == parts[i];
				}
				if (ok && name.StartsWith("/") && t.parentTf != null) ok = false;
				if (ok) return go;
			}
			return null;
		}

		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in Engine.objects) if (!go.destroyed && go.tagName == tag && go.activeInHierarchy) return go;
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.objects.FindAll(go => !go.destroyed && go.tagName == tag && go.activeInHierarchy).ToArray();
		}

		/// <summary>
		/// Makes a bare object named after the primitive, with only a Transform; Unity also adds
		/// the mesh filter, mesh renderer and collider for the shape.
		/// </summary>
		public static GameObject CreatePrimitive(PrimitiveType type) { return new GameObject(type.ToString()); }
	}

	public enum PrimitiveType { Sphere = 0, Capsule = 1, Cylinder = 2, Cube = 3, Plane = 4, Quad = 5 }

	public class Transform : Component, IEnumerable
	{
		internal Transform parentTf;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 lp;
		Quaternion lr = Quaternion.identity;
		Vector3 ls = Vector3.one;

		internal Transform() { }

		public Transform parent { get { return parentTf; } set { SetParent(value, true); } }
		public Transform root { get { Transform t = this; while (t.parentTf != null) t = t.parentTf; return t; } }
		public int childCount { get { return children.Count; } }
		public bool hasChanged { get; set; }

		public void SetParent(Transform p) { SetParent(p, true); }

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == parentTf || p == this) return;
			Vector3 wp = position, wsc = lossyScale;
			Quaternion wr = rotation;
			if (parentTf != null) parentTf.children.Remove(this);
			parentTf = p;
			if (p != null) p.children.Add(this);
			if (worldPositionStays)
			{
				position = wp;
				rotation = wr;
				ls = p == null ? wsc : Div(wsc, p.lossyScale);
			}
			Engine.RefreshTree(go);
		}

		public void DetachChildren() { foreach (Transform t in children.ToArray()) t.SetParent(null, true); }

		public Transform GetChild(int index)
		{
			// On a placeholder object, an index past the end creates numbered child placeholders
			// up to it; for example, index 2 with no children makes Child0, Child1 and Child2.
			// Unity throws for any index out of range.
			if (index >= children.Count && go.placeholder && index >= 0)
				while (children.Count <= index) Engine.MakePlaceholder("Child" + children.Count, this);
			if (index < 0 || index >= children.Count) throw new UnityException("Transform child out of bounds");
			return children[index];
		}

		public Transform Find(string n)
		{
			if (n == null) return null;
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				if (part.Length == 0) continue;
				Transform found = null;
				foreach (Transform c in t.children) if (c.go.name == part && !c.destroyed) { found = c; break; }
				// A placeholder gets a new child for a missing path part unless Engine treats that
				// part as a prefab name; Unity's Transform.Find returns null when a part is not
				// found.
				if (found == null && t.go.placeholder && !Engine.IsPrefabName(part)) found = Engine.MakePlaceholder(part, t).transform;
				if (found == null) return null;
				t = found;
			}
			return t;
		}

		public Transform FindChild(string n) { return Find(n); }

		public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t.parentTf) if (t == p) return true; return false; }

		/// <summary>
		/// For an object with no parent, the index comes from Engine.objects, which gets every
		/// scene object at construction whether or not it is parented; Unity counts only the
		/// scene's root objects. SetSiblingIndex below does nothing for such objects, while Unity
		/// reorders them among the roots.
		/// </summary>
		public int GetSiblingIndex() { return parentTf == null ? Engine.objects.IndexOf(go) : parentTf.children.IndexOf(this); }
		public void SetSiblingIndex(int index)
		{
			if (parentTf == null) return;
			parentTf.children.Remove(this);
			parentTf.children.Insert(Math.Max(0, Math.Min(index, parentTf.children.Count)), this);
		}
		public void SetAsFirstSibling() { SetSiblingIndex(0); }
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		static Vector3 Div(Vector3 a, Vector3 b) { return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z); }

		public Vector3 localPosition { get { return lp; } set { lp = value; hasChanged = true; } }
		public Quaternion localRotation { get { return lr; } set { lr = value; hasChanged = true; } }
		public Vector3 localScale { get { return ls; } set { ls = value; hasChanged = true; } }
		public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return parentTf == null ? ls : Vector3.Scale(parentTf.lossyScale, ls); } }
		public Vector3 position
		{
			get { return parentTf == null ? lp : parentTf.TransformPoint(lp); }
			set { localPosition = parentTf == null ? value : parentTf.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentTf == null ? lr : parentTf.rotation * lr; }
			set { localRotation = parentTf == null ? value : Quaternion.Inverse(parentTf.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }
		public Vector3 InverseTransformPoint(Vector3 p) { return Div(Quaternion.Inverse(rotation) * (p - position), lossyScale); }
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }

		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
		public void Translate(Vector3 translation, Space relativeTo) { position += relativeTo == Space.World ? translation : rotation * translation; }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }
		public void Translate(float x, float y, float z, Space relativeTo) { Translate(new Vector3(x, y, z), relativeTo); }
		public void Rotate(Vector3 eulers) { Rotate(eulers, Space.Self); }
		public void Rotate(Vector3 eulers, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self) localRotation = lr * q;
			else rotation = q * rotation;
		}
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z), Space.Self); }
		public void Rotate(float x, float y, float z, Space relativeTo) { Rotate(new Vector3(x, y, z), relativeTo); }
		public void Rotate(Vector3 axis, float angle) { localRotation = lr * Quaternion.AngleAxis(angle, axis); }
		public void LookAt(Vector3 worldPosition) { Vector3 d = worldPosition - position; if (d.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(d); }
		public void LookAt(Transform target) { LookAt(target.position); }
	}

	public class UnityException : Exception
	{
		public UnityException() { }
		public UnityException(string message) : base(message) { }
	}
}
