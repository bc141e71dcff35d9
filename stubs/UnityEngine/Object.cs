// Stand-in for the Unity engine's UnityEngine.Object: instance ids, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		private static int lastInstanceID;

		[NonSerialized] private int instanceID = ++lastInstanceID;
		[NonSerialized] internal bool destroyed;

		public HideFlags hideFlags;

		public virtual string name { get; set; }

		public int GetInstanceID()
		{
			return instanceID;
		}

		/// <summary>
		/// A destroyed object compares equal to null, as in Unity.
		/// </summary>
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : (object)a == (object)b;
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return base.Equals(other);
		}

		public override int GetHashCode()
		{
			return instanceID;
		}

		public override string ToString()
		{
			return name;
		}

		/// <summary>
		/// A GameObject is cloned with its hierarchy, and links that pointed inside the original point
		/// at the clones; any other object is copied field by field.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject go = original as GameObject;
			if (go == null)
			{
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, map);
				return copy;
			}

			List<Component> pairs = new List<Component>();
			GameObject clone = go.Clone(null, map, pairs);
			clone.name = go.name + "(Clone)";
			for (int i = 0; i < pairs.Count; i += 2)
			{
				CopyFields(pairs[i], pairs[i + 1], map);
			}
			clone.ActivationChanged(false);
			return clone;
		}

		public static void Destroy(Object obj)
		{
			obj.OnDestroyed();
		}

		internal virtual void OnDestroyed()
		{
			destroyed = true;
		}

		/// <summary>
		/// Copies what Unity serializes (public fields, and the engine's own state), deep-copying
		/// arrays, lists and serializable classes.
		/// </summary>
		internal static void CopyFields(object source, object target, Dictionary<object, object> map)
		{
			for (Type t = source.GetType(); t != null; t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || t.Assembly == typeof(Object).Assembly))
					{
						continue;
					}
					f.SetValue(target, CopyValue(f.GetValue(source), map));
				}
			}
		}

		private static object CopyValue(object value, Dictionary<object, object> map)
		{
			object mapped;
			if (value == null)
			{
				return null;
			}
			if (map.TryGetValue(value, out mapped))
			{
				return mapped;
			}
			Type t = value.GetType();
			if (t.IsArray)
			{
				Array array = (Array)value;
				Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					copy.SetValue(CopyValue(array.GetValue(i), map), i);
				}
				return copy;
			}
			if (t.IsGenericType && value is IList)
			{
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)value)
				{
					copy.Add(CopyValue(item, map));
				}
				return copy;
			}
			if (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !(value is Object) && !(value is string) && !(value is Delegate))
			{
				object copy = Activator.CreateInstance(t, true);
				CopyFields(value, copy, map);
				return copy;
			}
			return value;
		}
	}
}
