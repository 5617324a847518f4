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

	/// <summary>Stands in for the inspector: fills a component's unset public references with fresh objects, arrays with four.</summary>
	public static T Fill<T>(T component) where T : Component
	{
		foreach (FieldInfo f in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			Type type = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
			if (!typeof(UnityEngine.Object).IsAssignableFrom(type)) continue;
			if (!f.FieldType.IsArray)
			{
				if (!(f.GetValue(component) as UnityEngine.Object)) f.SetValue(component, Make(type, f.Name));
				continue;
			}
			var a = f.GetValue(component) as Array ?? Array.CreateInstance(type, 4);
			for (int i = 0; i < a.Length; i++) if (!(a.GetValue(i) as UnityEngine.Object)) a.SetValue(Make(type, f.Name + i), i);
			f.SetValue(component, a);
		}
		return component;
	}

	static UnityEngine.Object Make(Type type, string name)
	{
		if (type == typeof(GameObject)) return new GameObject(name);
		if (type == typeof(Transform)) return new GameObject(name).transform;
		if (typeof(Component).IsAssignableFrom(type)) return new GameObject(name).AddComponent(type);
		if (type == typeof(Sprite)) return new Sprite { name = name, texture = new Texture2D(100, 100) };
		if (type == typeof(Material)) return new Material((Shader)null) { name = name };
		var o = (UnityEngine.Object)Activator.CreateInstance(type, true);
		o.name = name;
		return o;
	}

	/// <summary>The device's microphone hears a tone: loud and low-pitched is a blow.</summary>
	protected static void Hear(float hertz, float amplitude)
	{
		Player.microphone = Enumerable.Range(0, 16384).Select(i => amplitude * Mathf.Sin(2 * Mathf.PI * hertz * i / 11024)).ToArray();
	}
}
