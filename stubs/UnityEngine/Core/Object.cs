// Stand-in for Unity's UnityEngine.Object: destroyed-object null semantics, Destroy at the end of the frame,
// and Instantiate copying a whole hierarchy so that references inside the copy point into the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objName;
		public virtual string name { get { return objName; } set { objName = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && IsNull(this); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (!IsNull(obj)) Engine.Destroy(obj, t); }
		public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Engine.DestroyNow(obj); }
		/// <summary>
		/// Given a child object, this keeps its whole root hierarchy, whereas Unity applies
		/// DontDestroyOnLoad only to root objects and warns for others.
		/// </summary>
		public static void DontDestroyOnLoad(Object obj) { GameObject go = obj as GameObject ?? (obj as Component)?.gameObject; if (go != null) Engine.Kept.Add(go.transform.root.gameObject); }

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type t) { return FindObjectsOfType(t).FirstOrDefault(); }
		public static Object[] FindObjectsOfType(Type t)
		{
			// Only components are gathered, so asking for GameObject gives an empty array, whereas
			// Unity returns the active GameObjects.
			return Engine.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(c => t.IsInstanceOfType(c)).Cast<Object>().ToArray();
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object copy = Instantiate(original);
			Transform t = copy is GameObject ? ((GameObject)copy).transform : ((Component)copy).transform;
			t.position = position; t.rotation = rotation;
			return copy;
		}
		public static Object Instantiate(Object original)
		{
			// A null original ends here in a NullReferenceException, where Unity throws an
			// ArgumentException.
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject root = CopyTree(src, null, map);
			root.name = src.name + "(Clone)";
			foreach (var pair in map.ToList())
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
			root.Activate(src.activeSelf);
			return original is GameObject ? root : map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name);
			go.tag = src.tag; go.layer = src.layer;
			Transform st = src.transform, t = go.transform;
			if (parent != null) t.SetParent(parent, false);
			t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
			map[src] = go; map[st] = t;
			foreach (Component c in src.components)
				if (!(c is Transform)) { Component n = (Component)Activator.CreateInstance(c.GetType(), true); go.Attach(n); map[c] = n; }
			foreach (Transform child in st.children.ToList()) CopyTree(child.gameObject, t, map).SetActiveSilently(child.gameObject.activeSelf);
			return go;
		}

		// Copies what Unity would serialize: plain values, object references (remapped into the copy),
		// arrays, lists and [Serializable] classes; other fields keep the new instance's own value.
		static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map)
		{
			for (Type t = type; t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Private fields are copied whether or not they carry SerializeField, unlike
					// Unity, which leaves such fields at the value the new instance starts with.
					if (f.IsNotSerialized || f.IsInitOnly) continue;
					object v = f.GetValue(from);
					if (Copyable(f.FieldType, v)) f.SetValue(to, CopyValue(v, map));
				}
		}
		static bool Copyable(Type ft, object v)
		{
			if (v == null || ft.IsPrimitive || ft.IsEnum || ft == typeof(string) || ft.IsValueType || v is Object || ft.IsArray) return true;
			return (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) || ft.IsSerializable && !typeof(Delegate).IsAssignableFrom(ft) && !(v is IDictionary);
		}
		static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			if (v == null || v is string || v.GetType().IsValueType) return v;
			Object o = v as Object;
			if (!ReferenceEquals(o, null)) { Object m; return map.TryGetValue(o, out m) ? m : o; }
			if (v is Array)
			{
				Array a = (Array)v, n = Array.CreateInstance(v.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
				return n;
			}
			if (v is IList)
			{
				IList l = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in (IList)v) l.Add(CopyValue(e, map));
				return l;
			}
			object copy = Activator.CreateInstance(v.GetType(), true);
			CopyFields(v, copy, v.GetType(), map);
			return copy;
		}
	}
}
