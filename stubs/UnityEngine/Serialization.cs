// Stand-in for the Unity engine: what Unity's serializer does for the game. Instantiate copies an
// object's serialized fields and points references inside the copy at the copy; serialized arrays,
// strings and [Serializable] classes are never null; Resources.Load reads the game's Resources
// folder, where a prefab is a JSON file whose fields are filled by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	internal static class Serialized
	{
		const BindingFlags Instance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		/// <summary>The fields Unity serializes: public or [SerializeField], not static, readonly or [NonSerialized].</summary>
		internal static FieldInfo[] Fields(Type type)
		{
			FieldInfo[] result;
			if (fieldCache.TryGetValue(type, out result)) return result;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Instance | BindingFlags.DeclaredOnly))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && !f.IsNotSerialized && !f.IsLiteral && IsSerializable(f.FieldType))
						list.Add(f);
			return fieldCache[type] = list.ToArray();
		}

		internal static bool IsSerializable(Type t)
		{
			if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
			if (IsList(t)) return IsSerializable(t.GetGenericArguments()[0]);
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.Namespace == "UnityEngine" && t.IsValueType) return true;
			return !t.IsAbstract && !t.IsGenericType && !t.IsInterface && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t);
		}

		static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }
		static bool IsPlainClass(Type t) { return !t.IsValueType && !t.IsArray && !IsList(t) && t != typeof(string) && !typeof(Object).IsAssignableFrom(t); }

		internal static object New(Type t)
		{
			ConstructorInfo c = t.GetConstructor(Instance, null, Type.EmptyTypes, null);
			return c != null ? c.Invoke(null) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
		}

		/// <summary>Empty arrays and lists, "" strings and new [Serializable] objects where a serialized field is null.</summary>
		internal static void ApplyDefaults(object o, int depth = 0)
		{
			if (o == null || depth > 7) return;
			foreach (FieldInfo f in Fields(o.GetType()))
			{
				object v = f.GetValue(o);
				Type t = f.FieldType;
				if (v == null)
				{
					if (t == typeof(string)) v = "";
					else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
					else if (IsList(t)) v = Activator.CreateInstance(t);
					else if (IsPlainClass(t) && depth < 7) v = New(t);
					else continue;
					f.SetValue(o, v);
				}
				if (v is Array && IsPlainClass(t.GetElementType()))
				{
					Array a = (Array)v;
					for (int i = 0; i < a.Length; i++)
					{
						if (a.GetValue(i) == null) a.SetValue(New(t.GetElementType()), i);
						ApplyDefaults(a.GetValue(i), depth + 1);
					}
				}
				else if (IsPlainClass(t)) ApplyDefaults(v, depth + 1);
			}
		}

		/// <summary>A copy of a serialized value; Unity objects are remapped through the map or kept.</summary>
		internal static object Copy(object v, Type t, Dictionary<Object, Object> map, int depth)
		{
			if (v == null) return null;
			if (v is Object)
			{
				Object mapped;
				return map.TryGetValue((Object)v, out mapped) ? mapped : v;
			}
			if (v is string || t.IsPrimitive || t.IsEnum || v.GetType().IsValueType) return v;
			if (v is Array)
			{
				Array src = (Array)v;
				Type et = src.GetType().GetElementType();
				Array dst = Array.CreateInstance(et, src.Length);
				for (int i = 0; i < src.Length; i++) dst.SetValue(Copy(src.GetValue(i), et, map, depth + 1), i);
				return dst;
			}
			if (IsList(v.GetType()))
			{
				IList src = (IList)v;
				IList dst = (IList)Activator.CreateInstance(v.GetType());
				Type et = v.GetType().GetGenericArguments()[0];
				foreach (object item in src) dst.Add(Copy(item, et, map, depth + 1));
				return dst;
			}
			if (depth > 7) return null;
			object copy = New(v.GetType());
			foreach (FieldInfo f in Fields(v.GetType())) f.SetValue(copy, Copy(f.GetValue(v), f.FieldType, map, depth + 1));
			return copy;
		}

		/// <summary>Copies a component's state: every field of an engine component, the serialized fields of a script.</summary>
		internal static void CopyComponent(Component src, Component dst, Dictionary<Object, Object> map)
		{
			if (src.GetType().Assembly == typeof(Object).Assembly)
			{
				for (Type t = src.GetType(); t != typeof(Component) && t != typeof(Behaviour); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(Instance | BindingFlags.DeclaredOnly))
						if (!f.IsInitOnly) f.SetValue(dst, Copy(f.GetValue(src), f.FieldType, map, 0));
			}
			else
				foreach (FieldInfo f in Fields(src.GetType())) f.SetValue(dst, Copy(f.GetValue(src), f.FieldType, map, 0));
			if (src is Behaviour) ((Behaviour)dst).enabled = ((Behaviour)src).enabled;
		}
	}

	internal static class Cloner
	{
		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (source == null)
			{
				Object plain = (Object)Serialized.New(original.GetType());
				// Every field, serialized or not, is copied by reference. An array the original
				// holds, such as a Texture2D's pixels, therefore stays shared with the clone,
				// while a Unity copy of an asset owns its data.
				foreach (FieldInfo f in original.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					f.SetValue(plain, f.GetValue(original));
				plain.destroyed = false;
				plain.name = original.name + "(Clone)";
				return plain;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject root = null;
			PlayerLoop.Build(() =>
			{
				root = CloneTree(source, map);
				root.name = source.name + "(Clone)";
				foreach (KeyValuePair<Object, Object> pair in new List<KeyValuePair<Object, Object>>(map))
					if (pair.Key is Component && !(pair.Key is Transform))
						Serialized.CopyComponent((Component)pair.Key, (Component)pair.Value, map);
				if (position.HasValue) root.transform.position = position.Value;
				if (rotation.HasValue) root.transform.rotation = rotation.Value;
				foreach (KeyValuePair<Object, Object> pair in map)
					if (pair.Value is Component && !(pair.Value is Transform)) PlayerLoop.ComponentAdded((Component)pair.Value);
			});
			Object result;
			return original is Component ? map[original] : map.TryGetValue(original, out result) ? result : root;
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			GameObject dst = new GameObject(src.name);
			dst.tag = src.tag; dst.layer = src.layer; dst.activeSelfFlag = src.activeSelfFlag;
			map[src] = dst;
			map[src.transform] = dst.transform;
			dst.transform.localPos = src.transform.localPos;
			dst.transform.localRot = src.transform.localRot;
			dst.transform.localScl = src.transform.localScl;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component copy = (Component)Serialized.New(c.GetType());
				dst.Attach(copy);
				map[c] = copy;
			}
			foreach (Transform child in src.transform)
			{
				GameObject childCopy = CloneTree(child.gameObject, map);
				childCopy.transform.SetParent(dst.transform, false);
			}
			return dst;
		}
	}

	public static class Resources
	{
		/// <summary>The game's Resources folder; by default the one copied beside the program.</summary>
		public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

		/// <summary>A prefab (path.json), texture (.png), sound (.wav) or material (.mat); null where no file is there.</summary>
		public static Object Load(string path)
		{
			Object o;
			if (loaded.TryGetValue(path, out o) && o) return o;
			string file = Path.Combine(root, path);
			// Only .json and .png files are read, and a .png only for its size. A .wav gives an
			// empty AudioClip and a .mat a default white Material, with the file's contents
			// ignored, whereas Unity loads the asset's data.
			if (File.Exists(file + ".json")) o = LoadPrefab(file + ".json");
			else if (File.Exists(file + ".png")) o = LoadTexture(file + ".png");
			else if (File.Exists(file + ".wav")) o = new AudioClip();
			else if (File.Exists(file + ".mat")) o = new Material();
			else return null;
			o.name = Path.GetFileName(path);
			return loaded[path] = o;
		}
		/// <summary>
		/// The type plays no part in which file is picked. If both x.json and x.png exist, asking
		/// for a Texture2D at "x" finds the prefab first and returns null, where Unity would return
		/// the texture.
		/// </summary>
		public static Object Load(string path, Type type) { Object o = Load(path); return type.IsInstanceOfType(o) ? o : null; }

		/// <summary>A blank texture of the PNG's size (read from its header); the pixels are not decoded.</summary>
		static Texture2D LoadTexture(string file)
		{
			byte[] head = new byte[24];
			int read;
			using (FileStream f = File.OpenRead(file)) read = f.Read(head, 0, 24);
			if (read < 24) return new Texture2D(1, 1);
			int width = head[16] << 24 | head[17] << 16 | head[18] << 8 | head[19];
			int height = head[20] << 24 | head[21] << 16 | head[22] << 8 | head[23];
			return new Texture2D(width, height);
		}

		static GameObject LoadPrefab(string file)
		{
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }))
			{
				GameObject root = null;
				PlayerLoop.buildingAsset++;
				try
				{
					List<KeyValuePair<Component, JsonElement>> fill = new List<KeyValuePair<Component, JsonElement>>();
					root = Build(doc.RootElement, fill);
					foreach (KeyValuePair<Component, JsonElement> pair in fill)
					{
						Fill(pair.Key, pair.Value, root);
						Serialized.ApplyDefaults(pair.Key);
					}
				}
				finally { PlayerLoop.buildingAsset--; }
				return root;
			}
		}

		static GameObject Build(JsonElement e, List<KeyValuePair<Component, JsonElement>> fill)
		{
			JsonElement v;
			GameObject g = new GameObject(e.TryGetProperty("name", out v) ? v.GetString() : "prefab");
			if (e.TryGetProperty("tag", out v)) g.tag = v.GetString();
			if (e.TryGetProperty("layer", out v)) g.layer = v.GetInt32();
			if (e.TryGetProperty("active", out v)) g.activeSelfFlag = v.GetBoolean();
			if (e.TryGetProperty("position", out v)) g.transform.localPos = (Vector3)Convert(v, typeof(Vector3), null);
			if (e.TryGetProperty("rotation", out v)) g.transform.localRot = Quaternion.Euler((Vector3)Convert(v, typeof(Vector3), null));
			if (e.TryGetProperty("scale", out v)) g.transform.localScl = (Vector3)Convert(v, typeof(Vector3), null);
			if (e.TryGetProperty("components", out v))
				foreach (JsonElement c in v.EnumerateArray())
				{
					string typeName = c.GetProperty("$type").GetString();
					Type t = FindType(typeName);
					// A component type that can't be found throws and stops the whole prefab load.
					// Unity instead keeps the object, leaves a missing-script entry and carries on
					// loading.
					if (t == null) throw new InvalidDataException("prefab component type not found: " + typeName);
					fill.Add(new KeyValuePair<Component, JsonElement>(g.AddComponent(t), c));
				}
			if (e.TryGetProperty("children", out v))
				foreach (JsonElement c in v.EnumerateArray()) Build(c, fill).transform.SetParent(g.transform, false);
			return g;
		}

		internal static Type FindType(string name)
		{
			Type t;
			if (types.TryGetValue(name, out t)) return t;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				try
				{
					foreach (Type candidate in a.GetTypes())
						if (candidate.Name == name && typeof(Component).IsAssignableFrom(candidate)) t = candidate;
				}
				catch (ReflectionTypeLoadException) { }
				if (t != null) break;
			}
			return types[name] = t;
		}

		static void Fill(object target, JsonElement e, GameObject root)
		{
			foreach (JsonProperty p in e.EnumerateObject())
			{
				if (p.Name == "$type") continue;
				FieldInfo f = target.GetType().GetField(p.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				// A property with no matching field throws. Unity's deserializer silently skips
				// serialized data for which the class has no field.
				if (f == null) throw new InvalidDataException(target.GetType().Name + " has no field " + p.Name);
				f.SetValue(target, Convert(p.Value, f.FieldType, root));
			}
		}

		static object Convert(JsonElement e, Type t, GameObject root)
		{
			if (e.ValueKind == JsonValueKind.Null) return null;
			if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
			if (t.IsEnum) return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, e.GetString()) : Enum.ToObject(t, e.GetInt32());
			if (t == typeof(bool)) return e.ValueKind == JsonValueKind.Number ? e.GetInt32() != 0 : e.GetBoolean();
			if (t.IsPrimitive) return System.Convert.ChangeType(e.GetDouble(), t, CultureInfo.InvariantCulture);
			if (t == typeof(Vector3) || t == typeof(Vector2) || t == typeof(Color) || t == typeof(Quaternion))
			{
				List<float> n = new List<float>();
				foreach (JsonElement x in e.EnumerateArray()) n.Add(x.GetSingle());
				while (n.Count < 4) n.Add(t == typeof(Color) && n.Count == 3 ? 1 : 0);
				if (t == typeof(Vector3)) return new Vector3(n[0], n[1], n[2]);
				if (t == typeof(Vector2)) return new Vector2(n[0], n[1]);
				if (t == typeof(Color)) return new Color(n[0], n[1], n[2], n[3]);
				return Quaternion.Euler(n[0], n[1], n[2]);
			}
			if (typeof(Object).IsAssignableFrom(t)) return Reference(e.GetString(), t, root);
			if (t.IsArray)
			{
				Type et = t.GetElementType();
				Array a = Array.CreateInstance(et, e.GetArrayLength());
				int i = 0;
				foreach (JsonElement x in e.EnumerateArray()) a.SetValue(Convert(x, et, root), i++);
				return a;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(t);
				foreach (JsonElement x in e.EnumerateArray()) list.Add(Convert(x, t.GetGenericArguments()[0], root));
				return list;
			}
			object o = Serialized.New(t);
			Fill(o, e, root);
			if (!t.IsValueType) Serialized.ApplyDefaults(o);
			return o;
		}

		/// <summary>"@Type" is a component of the prefab, "@child/path" one of its objects; any other string is a resource path.</summary>
		static Object Reference(string s, Type t, GameObject root)
		{
			if (s.StartsWith("@"))
			{
				string[] parts = s.Substring(1).Split(':');
				GameObject g = root;
				string typeName = parts[parts.Length - 1];
				if (parts.Length == 2 || s.Contains("/"))
				{
					Transform found = root.transform.Find(parts[0]);
					if (found == null) throw new InvalidDataException("prefab has no child " + parts[0]);
					g = found.gameObject;
					if (parts.Length == 1) typeName = t.Name;
				}
				if (t == typeof(GameObject)) return g;
				Component c = g.GetComponent(typeName);
				if (c == null) throw new InvalidDataException("prefab has no component " + s);
				return c;
			}
			Object o = Load(s);
			if (o is GameObject && typeof(Component).IsAssignableFrom(t)) return ((GameObject)o).GetComponent(t);
			return o;
		}

		internal static void Reset() { loaded.Clear(); }
	}
}
