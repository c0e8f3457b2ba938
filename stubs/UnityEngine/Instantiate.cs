// Stand-in for the Unity engine: Instantiate, which copies an object with its children, components and fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	// Fields are copied value by value. A reference to an object inside the copied hierarchy points at
	// its copy; one outside stays shared. Arrays, lists and [Serializable] classes of the game are
	// copied, not shared. Delegates and [NonSerialized] fields are left as the new object's constructor
	// made them, as the engine does not store them.
	static class Cloning
	{
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
		static readonly Dictionary<Type, bool> deepStructCache = new Dictionary<Type, bool>();

		internal static Object Instantiate(Object original, Transform parent, bool placed, Vector3 position, Quaternion rotation)
		{
			if (ReferenceEquals(original, null) || original.destroyed)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject source = original is GameObject ? (GameObject)original : original is Component ? ((Component)original).owner : null;
			if (ReferenceEquals(source, null))
			{
				return CopyAsset(original);
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Component> copied = new List<Component>();
			GameObject copy;
			EngineLoop.building++;
			try
			{
				copy = CopyTree(source, map, copied);
				foreach (Component c in copied)
				{
					CopyFields(c, map[c], map);
				}
				copy.name = source.name + "(Clone)";
				Transform t = copy.transformComponent;
				if (ReferenceEquals(parent, null))
				{
					t.localPositionValue = source.transformComponent.position;
					t.localRotationValue = source.transformComponent.rotation;
					t.localScaleValue = source.transformComponent.lossyScale;
				}
				else
				{
					t.parentTransform = parent;
					parent.children.Add(t);
				}
				if (placed)
				{
					t.position = position;
					t.rotation = rotation;
				}
				EngineLoop.ComputeFlags(copy);
			}
			finally
			{
				EngineLoop.building--;
			}
			EngineLoop.ApplyLifecycle(copy);
			return original is GameObject ? copy : (Object)map[original];
		}

		static GameObject CopyTree(GameObject source, Dictionary<object, object> map, List<Component> copied)
		{
			Transform from = source.transformComponent;
			GameObject copy = new GameObject(source.name, from.GetType());
			Transform to = copy.transformComponent;
			copy.tag = source.tag;
			copy.selfActive = source.selfActive;
			to.localPositionValue = from.localPositionValue;
			to.localRotationValue = from.localRotationValue;
			to.localScaleValue = from.localScaleValue;
			map[source] = copy;
			map[from] = to;
			copied.Add(from);
			foreach (Component c in source.components)
			{
				if (c is Transform)
				{
					continue;
				}
				Component made = (Component)Activator.CreateInstance(c.GetType(), true);
				EngineLoop.Attach(copy, made);
				map[c] = made;
				copied.Add(c);
			}
			foreach (Transform child in from.children)
			{
				GameObject childCopy = CopyTree(child.owner, map, copied);
				childCopy.transformComponent.parentTransform = to;
				to.children.Add(childCopy.transformComponent);
			}
			return copy;
		}

		static void CopyFields(object source, object target, Dictionary<object, object> map)
		{
			if (source is Behaviour)
			{
				((Behaviour)target).SetEnabledSilently(((Behaviour)source).enabled);
			}
			foreach (FieldInfo f in FieldsOf(source.GetType()))
			{
				f.SetValue(target, Remap(f.GetValue(source), map));
			}
		}

		static Object CopyAsset(Object original)
		{
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
			map[original] = copy;
			CopyFields(original, copy, map);
			copy.name = original.name + "(Clone)";
			return copy;
		}

		// The instance fields declared below the engine's own base classes, whose state is copied apart.
		static FieldInfo[] FieldsOf(Type type)
		{
			FieldInfo[] fields;
			if (fieldCache.TryGetValue(type, out fields))
			{
				return fields;
			}
			List<FieldInfo> list = new List<FieldInfo>();
			// Takes every instance field not marked [NonSerialized], private ones without
			// [SerializeField] included; Unity's clone gets only the fields its serializer keeps,
			// and the rest stay at the new object's initial values.
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; t != null && !IsEngineBase(t); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(flags))
				{
					if (!f.IsDefined(typeof(NonSerializedAttribute), false) && !IsRuntimeOnly(f.FieldType))
					{
						list.Add(f);
					}
				}
			}
			fields = list.ToArray();
			fieldCache[type] = fields;
			return fields;
		}

		static bool IsEngineBase(Type t)
		{
			return t == typeof(object) || t == typeof(ValueType) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
				|| t == typeof(MonoBehaviour) || t == typeof(Transform) || t == typeof(ScriptableObject);
		}

		static bool IsRuntimeOnly(Type t)
		{
			if (typeof(Delegate).IsAssignableFrom(t))
			{
				return true;
			}
			if (t.IsArray)
			{
				return IsRuntimeOnly(t.GetElementType());
			}
			return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && IsRuntimeOnly(t.GetGenericArguments()[0]);
		}

		static object Remap(object value, Dictionary<object, object> map)
		{
			if (value == null)
			{
				return null;
			}
			object mapped;
			if (value is Object)
			{
				return map.TryGetValue(value, out mapped) ? mapped : value;
			}
			Type t = value.GetType();
			if (t.IsPrimitive || t.IsEnum || value is string || value is decimal)
			{
				return value;
			}
			if (t.IsValueType)
			{
				if (!IsDeepStruct(t))
				{
					return value;
				}
				// value is already a boxed copy; point its fields at the copies.
				foreach (FieldInfo f in FieldsOf(t))
				{
					f.SetValue(value, Remap(f.GetValue(value), map));
				}
				return value;
			}
			if (value is Array)
			{
				Array array = (Array)value;
				if (array.Rank != 1)
				{
					// Arrays of more than one rank are shallow-cloned here; Unity does not
					// serialize them, so its clone keeps the value its constructor made.
					return array.Clone();
				}
				Array arrayCopy = Array.CreateInstance(t.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					arrayCopy.SetValue(Remap(array.GetValue(i), map), i);
				}
				return arrayCopy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)value;
				IList listCopy = (IList)Activator.CreateInstance(t, list.Count);
				foreach (object item in list)
				{
					listCopy.Add(Remap(item, map));
				}
				return listCopy;
			}
			if (t.Assembly == typeof(Object).Assembly && t.IsDefined(typeof(SerializableAttribute), false))
			{
				// A [Serializable] instance referenced from two fields stays one shared copy here;
				// Unity serializes plain classes by value, so its clone gets a separate copy for
				// each field.
				if (map.TryGetValue(value, out mapped))
				{
					return mapped;
				}
				object copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
					? Activator.CreateInstance(t, true)
					: RuntimeHelpers.GetUninitializedObject(t);
				map[value] = copy;
				CopyFields(value, copy, map);
				return copy;
			}
			// Other reference types, such as dictionaries, stay shared with the original here;
			// Unity does not serialize them, so its clone keeps what its constructor made.
			return value;
		}

		// A struct of the game that holds references (directly or in a nested struct).
		static bool IsDeepStruct(Type t)
		{
			bool deep;
			if (deepStructCache.TryGetValue(t, out deep))
			{
				return deep;
			}
			deepStructCache[t] = false;
			if (t.Assembly == typeof(Object).Assembly)
			{
				foreach (FieldInfo f in FieldsOf(t))
				{
					Type ft = f.FieldType;
					if (ft == typeof(string) || ft.IsPrimitive || ft.IsEnum)
					{
						continue;
					}
					if (!ft.IsValueType || IsDeepStruct(ft))
					{
						deep = true;
						break;
					}
				}
			}
			deepStructCache[t] = deep;
			return deep;
		}
	}
}
