// Stand-in for the Unity engine: stands in for the scene content that a Unity scene file would hold
// and these machines lack (models, text, effects, sounds wired in the inspector). A scene builder
// calls Blank.Fill on a component it creates: each inspector reference left unassigned gets a
// blank placeholder object of its type, and serialized arrays, strings and [Serializable] fields
// get Unity's defaults. Fields named in keepNull stay null, for code that tests their absence.
// A reference to one of the game's own scripts gets a placeholder only when the host lists the
// script's type in Fillable (small effect or sound scripts); others stay for the builder to set.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Blank
	{
		/// <summary>The game's scripts that may stand as blank placeholders.</summary>
		public static readonly HashSet<Type> Fillable = new HashSet<Type>();

		public static T Fill<T>(T component, params string[] keepNull) where T : Component
		{
			Fill(component, keepNull, 0, null);
			return component;
		}

		/// <summary>As Fill, with the inspector arrays named in sizes made that long (blank entries).</summary>
		public static T Fill<T>(T component, IDictionary<string, int> sizes, params string[] keepNull) where T : Component
		{
			Fill(component, keepNull, 0, sizes);
			return component;
		}

		static void Fill(Component component, string[] keepNull, int depth, IDictionary<string, int> sizes)
		{
			Serialized.ApplyDefaults(component);
			FillObject(component, component.transform, keepNull, depth, sizes);
		}

		/// <summary>
		/// Blank references in the serialized fields of a component or of a [Serializable] object
		/// inside it (arrays of them too); arrays named in sizes get that many blank entries (empty
		/// ones for the game's scripts that are not Fillable).
		/// </summary>
		static void FillObject(object target, Transform parent, string[] keepNull, int depth, IDictionary<string, int> sizes)
		{
			foreach (FieldInfo f in Serialized.Fields(target.GetType()))
			{
				if (System.Array.IndexOf(keepNull, f.Name) >= 0) continue;
				Type t = f.FieldType;
				object value = f.GetValue(target);
				int n;
				if (sizes != null && t.IsArray && sizes.TryGetValue(f.Name, out n) && ((System.Array)value).Length == 0)
				{
					Type et = t.GetElementType();
					System.Array a = System.Array.CreateInstance(et, n);
					bool blank = typeof(Object).IsAssignableFrom(et) && (et.Assembly == typeof(Object).Assembly || Fillable.Contains(et));
					for (int i = 0; i < n; i++)
						a.SetValue(blank ? Placeholder(et, f.Name + i, parent, depth) : et == typeof(string) ? "" : IsPlain(et) ? Serialized.New(et) : a.GetValue(i), i);
					f.SetValue(target, value = a);
				}
				if (value == null && typeof(Object).IsAssignableFrom(t) && (t.Assembly == typeof(Object).Assembly || Fillable.Contains(t)))
					f.SetValue(target, Placeholder(t, f.Name, parent, depth));
				else if (depth < 3 && value is System.Array && IsPlain(t.GetElementType()))
					foreach (object element in (System.Array)value) FillObject(element, parent, keepNull, depth + 1, null);
				else if (depth < 3 && value != null && IsPlain(t)) FillObject(value, parent, keepNull, depth + 1, null);
			}
			Serialized.ApplyDefaults(target);
		}

		static bool IsPlain(Type t)
		{
			return !t.IsValueType && !t.IsArray && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false);
		}

		/// <summary>A blank object of the given type: components sit on a new child object of parent.</summary>
		public static Object Placeholder(Type type, string name, Transform parent, int depth = 0)
		{
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				GameObject g = new GameObject(name);
				if (parent != null) g.transform.SetParent(parent, false);
				if (type == typeof(GameObject)) return g;
				if (type == typeof(Transform)) return g.transform;
				Type concrete = type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour) ? typeof(Transform) : type;
				Component c = g.AddComponent(concrete);
				if (depth < 2 && !(c is Transform)) Fill(c, new string[0], depth + 1, null);
				return c;
			}
			if (type == typeof(Texture)) type = typeof(Texture2D);
			Object o = type == typeof(Texture2D) ? new Texture2D(1, 1) : (Object)Serialized.New(type);
			o.name = name;
			return o;
		}
	}
}
