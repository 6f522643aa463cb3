// Stand-in for the Unity engine: stands in for the scene content that a Unity scene file would hold
// and these machines lack (models, text, effects, sounds wired in the inspector). A scene builder
// calls Blank.Fill on a component it creates: each inspector reference left unassigned gets a
// blank placeholder object of its type, and serialized arrays, strings and [Serializable] fields
// get Unity's defaults. Fields named in keepNull stay null, for code that tests their absence.
using System;
using System.Reflection;

namespace UnityEngine
{
	public static class Blank
	{
		public static T Fill<T>(T component, params string[] keepNull) where T : Component
		{
			Fill(component, keepNull, 0);
			return component;
		}

		static void Fill(Component component, string[] keepNull, int depth)
		{
			foreach (FieldInfo f in Serialized.Fields(component.GetType()))
			{
				if (f.GetValue(component) != null || System.Array.IndexOf(keepNull, f.Name) >= 0) continue;
				if (typeof(Object).IsAssignableFrom(f.FieldType))
					f.SetValue(component, Placeholder(f.FieldType, f.Name, component.transform, depth));
			}
			Serialized.ApplyDefaults(component);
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
				if (depth < 2 && !(c is Transform)) Fill(c, new string[0], depth + 1);
				return c;
			}
			if (type == typeof(Texture)) type = typeof(Texture2D);
			Object o = type == typeof(Texture2D) ? new Texture2D(1, 1) : (Object)Serialized.New(type);
			o.name = name;
			return o;
		}

		/// <summary>An array of n blank components, for inspector arrays the game indexes.</summary>
		public static T[] Array<T>(int n, string name, Transform parent) where T : Component
		{
			T[] a = new T[n];
			for (int i = 0; i < n; i++) a[i] = (T)Placeholder(typeof(T), name + i, parent);
			return a;
		}
	}
}
