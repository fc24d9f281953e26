// Stand-in for Unity's Object.Instantiate: clones an object tree with its components and their fields;
// references to objects inside the source tree point into the clone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace UnityEngine
{
	internal static class Cloner
	{
		class RefEq : IEqualityComparer<object>
		{
			public new bool Equals(object a, object b) { return ReferenceEquals(a, b); }
			public int GetHashCode(object o) { return RuntimeHelpers.GetHashCode(o); }
		}

		internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
		{
			if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject;
			if (src == null && original is Component) src = ((Component)original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>(new RefEq());
			if (src == null)
			{
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				map[original] = copy;
				CopyFields(original, copy, original.GetType(), typeof(Object), map);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			GameObject clone = null;
			Engine.Defer(() =>
			{
				List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
				clone = CloneTree(src, map, pairs);
				clone.name = src.name + "(Clone)";
				foreach (KeyValuePair<Component, Component> p in pairs)
					CopyFields(p.Key, p.Value, p.Key.GetType(), typeof(Component), map);
				if (parent != null) clone.transform.SetParent(parent, false);
				if (position.HasValue) clone.transform.position = position.Value;
				if (rotation.HasValue) clone.transform.rotation = rotation.Value;
			});
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject go = new GameObject(src.name);
			go.m_active = src.m_active;
			go.tag = src.tag;
			go.layer = src.layer;
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.m_localPosition = src.transform.m_localPosition;
			go.transform.m_localRotation = src.transform.m_localRotation;
			go.transform.m_localScale = src.transform.m_localScale;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.m_gameObject = go;
				if (n is Behaviour) ((Behaviour)n).m_enabled = ((Behaviour)c).m_enabled;
				go.components.Add(n);
				if (n is MonoBehaviour && !go.isTemplate) Engine.behaviours.Add((MonoBehaviour)n);
				map[c] = n;
				pairs.Add(new KeyValuePair<Component, Component>(c, n));
			}
			foreach (Transform child in src.transform.children)
			{
				GameObject cc = CloneTree(child.gameObject, map, pairs);
				cc.transform.m_parent = go.transform;
				go.transform.children.Add(cc.transform);
			}
			return go;
		}

		// Copies the instance fields declared below 'stop': values, strings and object references always
		// (remapped into the clone); arrays, lists and [Serializable] classes as new copies when Unity would
		// serialize them; other private references keep the clone's own initial value.
		static void CopyFields(object from, object to, Type type, Type stop, Dictionary<object, object> map)
		{
			for (Type t = type; t != null && t != stop && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (f.IsNotSerialized || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					Type ft = f.FieldType;
					object v = f.GetValue(from);
					bool simple = ft.IsValueType || ft == typeof(string) || typeof(Object).IsAssignableFrom(ft);
					bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField), false) || f.Name.StartsWith("<")
						|| t.Assembly == typeof(Object).Assembly || HoldsObjects(ft);
					if (!simple && !serialized) continue;
					bool skip;
					object mapped = Map(v, map, 0, out skip);
					if (!skip) f.SetValue(to, mapped);
				}
		}

		static bool HoldsObjects(Type t)
		{
			if (t.IsArray) return typeof(Object).IsAssignableFrom(t.GetElementType());
			return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && typeof(Object).IsAssignableFrom(t.GetGenericArguments()[0]);
		}

		static object Map(object v, Dictionary<object, object> map, int depth, out bool skip)
		{
			skip = false;
			if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
			object m;
			if (v is Object) return map.TryGetValue(v, out m) ? m : v;
			Type t = v.GetType();
			if (t.IsValueType) return v;
			if (depth > 8) { skip = true; return null; }
			if (v is Array)
			{
				Array a = (Array)v;
				if (a.Rank != 1) return a.Clone();
				Array n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) { bool s; object e = Map(a.GetValue(i), map, depth + 1, out s); if (!s) n.SetValue(e, i); }
				return n;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList l = (IList)v, n = (IList)Activator.CreateInstance(t);
				foreach (object e in l) { bool s; object x = Map(e, map, depth + 1, out s); n.Add(s ? null : x); }
				return n;
			}
			if (t.IsSerializable && !(v is IEnumerable) && t.Assembly != typeof(object).Assembly)
			{
				object n = FormatterServices.GetUninitializedObject(t);
				for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
					foreach (FieldInfo f in b.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					{
						bool s;
						object x = Map(f.GetValue(v), map, depth + 1, out s);
						if (!s) f.SetValue(n, x);
					}
				return n;
			}
			skip = true;
			return null;
		}
	}
}
