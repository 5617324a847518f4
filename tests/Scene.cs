using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a cleared player: no objects, time 0, no input, new prefs.</summary>
public abstract class Scene
{
	protected Scene()
	{
		Player.Reset();
		Player.echo = false;
	}

	/// <summary>Stands in for the inspector: fills a component's unset public references with fresh objects.</summary>
	public static T Fill<T>(T component) where T : Component
	{
		foreach (FieldInfo f in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (f.GetValue(component) is UnityEngine.Object o && o) continue;
			Type type = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
			if (!typeof(UnityEngine.Object).IsAssignableFrom(type) || f.GetValue(component) is Array a && a.Length > 0) continue;
			Func<UnityEngine.Object> make = () => Make(type, f.Name);
			f.SetValue(component, f.FieldType.IsArray ? ToArray(type, Enumerable.Range(0, 3).Select(i => make()).ToArray()) : make());
		}
		return component;
	}

	static UnityEngine.Object Make(Type type, string name)
	{
		if (type == typeof(GameObject)) return new GameObject(name);
		if (typeof(Component).IsAssignableFrom(type)) return type == typeof(Transform) ? new GameObject(name).transform : new GameObject(name).AddComponent(type);
		if (type == typeof(Sprite)) return new Sprite { name = name, texture = new Texture2D(100, 100) };
		if (type == typeof(Material)) return new Material((Shader)null) { name = name };
		var o = (UnityEngine.Object)Activator.CreateInstance(type, true);
		o.name = name;
		return o;
	}

	static Array ToArray(Type type, UnityEngine.Object[] items)
	{
		Array a = Array.CreateInstance(type, items.Length);
		Array.Copy(items, a, items.Length);
		return a;
	}
}
