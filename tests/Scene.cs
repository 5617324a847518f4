using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a cleared player: no objects, time 0, no input, new prefs.</summary>
public abstract class Scene : IDisposable
{
	/// <summary>The player logs what the game's code throws and goes on; a test fails on it.</summary>
	public void Dispose() { Assert.Empty(Player.exceptions); }

	protected Scene()
	{
		Player.Reset();
		Player.echo = false;
	}

	/// <summary>Stands in for the inspector: fills a component's unset, shown public references with fresh objects, arrays with four.</summary>
	public static T Fill<T>(T component) where T : Component
	{
		foreach (FieldInfo f in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			Type type = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
			if (!typeof(UnityEngine.Object).IsAssignableFrom(type) || f.IsDefined(typeof(HideInInspector), false)) continue;
			if (!f.FieldType.IsArray)
			{
				if (!(f.GetValue(component) as UnityEngine.Object)) f.SetValue(component, Make(type, f.Name));
				continue;
			}
			var a = f.GetValue(component) as Array;
			if (a == null || a.Length == 0) a = Array.CreateInstance(type, 4);
			for (int i = 0; i < a.Length; i++) if (!(a.GetValue(i) as UnityEngine.Object)) a.SetValue(Make(type, f.Name + i), i);
			f.SetValue(component, a);
		}
		return component;
	}

	static UnityEngine.Object Make(Type type, string name)
	{
		if (type.IsAbstract) type = type.Assembly.GetTypes().First(t => type.IsAssignableFrom(t) && !t.IsAbstract);
		if (type == typeof(GameObject)) return new GameObject(name);
		if (type == typeof(Transform)) return new GameObject(name, typeof(RectTransform)).transform;
		if (typeof(Component).IsAssignableFrom(type)) return new GameObject(name).AddComponent(type);
		if (type == typeof(Sprite)) return new Sprite { name = name, texture = new Texture2D(100, 100) };
		if (type == typeof(Material)) return new Material((Shader)null) { name = name };
		var o = (UnityEngine.Object)Activator.CreateInstance(type, true);
		o.name = name;
		return o;
	}

	/// <summary>A text group: a panel holding lines and their sprite backgrounds.</summary>
	protected static List<Text> Group(string name, int lines)
	{
		var panel = new GameObject(name).AddComponent<RectTransform>();
		new GameObject(name + " background").AddComponent<SpriteRenderer>().transform.SetParent(panel);
		return Enumerable.Range(0, lines).Select(i =>
		{
			var text = new GameObject(name + i).AddComponent<Text>();
			text.transform.SetParent(panel);
			return text;
		}).ToList();
	}

	protected static VoiceoverTextController Narration()
	{
		var narration = new GameObject("VoiceoverText").AddComponent<VoiceoverTextController>();
		narration.textGroup1 = Group("group1", 2);
		narration.textGroup1time = new List<float> { 1, 1 };
		narration.textGroup2 = Group("group2", 1);
		narration.textGroup2time = new List<float> { 1 };
		narration.textGroup3 = new List<Text>();
		narration.voiceOver1 = AudioClip.Create("voice1", 44100 * 3, 1, 44100, false);
		narration.voiceOver2 = AudioClip.Create("voice2", 44100 * 2, 1, 44100, false);
		narration.voiceOver3 = AudioClip.Create("voice3", 44100 * 2, 1, 44100, false);
		return narration;
	}

	protected static BloomManager Bloom(VoiceoverTextController narration)
	{
		var menu = Fill(new GameObject("SceneMenu").AddComponent<SceneMenu>());
		var bloomObject = new GameObject("Bloom");
		bloomObject.AddComponent<Button>();
		bloomObject.AddComponent<AudioSource>();
		var bloom = bloomObject.AddComponent<BloomManager>();
		bloom.sceneMenu = menu.gameObject;
		bloom.voiceOverText = narration;
		bloom.largeHint = new GameObject("largeHint", typeof(RectTransform), typeof(Button));
		bloom.hint = new GameObject("hint", typeof(RectTransform));
		new GameObject("hint image").AddComponent<Image>().transform.SetParent(bloom.hint.transform);
		Fill(bloom);
		bloom.fader.gameObject.AddComponent<Button>();
		for (int i = 0; i < 4; i++) bloom.buttonPath4[i].position = new Vector3(0, i + 1, 0);
		return bloom;
	}

	/// <summary>A component as a scene holds it: its references are set before it wakes.</summary>
	protected static T Build<T>(Action<T> set = null) where T : MonoBehaviour
	{
		var go = new GameObject(typeof(T).Name);
		go.SetActive(false);
		T component = go.AddComponent<T>();
		if (set != null) set(component);
		Fill(component);
		go.SetActive(true);
		return component;
	}

	/// <summary>A page's scene: the controller with its narration, and the flower menu inside the scene menu.</summary>
	protected static T Page<T>(string scene, Action<T> set = null) where T : MonoBehaviour
	{
		Player.Load(scene);
		BloomManager bloom = Bloom(Narration());
		bloom.transform.SetParent(bloom.sceneMenu.transform);
		return Build<T>(page =>
		{
			page.gameObject.AddComponent<AudioSource>();
			foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				if (f.FieldType == typeof(VoiceoverTextController)) f.SetValue(page, bloom.voiceOverText);
				if (f.Name == "BloomTransform") f.SetValue(page, bloom.transform);
				if (f.Name == "BloomImageTransform") f.SetValue(page, BloomImage());
				if (f.FieldType == typeof(SceneMenu)) f.SetValue(page, bloom.sceneMenu.GetComponent<SceneMenu>());
				if (f.Name == "bloom" && f.FieldType == typeof(GameObject)) f.SetValue(page, bloom.gameObject);
				if (f.FieldType == typeof(BloomManager)) f.SetValue(page, bloom);
				if (f.Name.EndsWith("PageSign"))
				{
					var sign = new GameObject(f.Name);
					new GameObject("sparkles").AddComponent<ParticleSystem>().transform.SetParent(sign.transform);
					f.SetValue(page, sign);
				}
			}
			if (set != null) set(page);
		});
	}

	/// <summary>The bloom image one unit up inside a holder two units up: its world height is 3.</summary>
	protected static Transform BloomImage()
	{
		var image = new GameObject("bloom image", typeof(RectTransform)).transform;
		image.SetParent(new GameObject("bloom holder", typeof(RectTransform)) { transform = { position = new Vector3(0, 2, 0) } }.transform);
		image.localPosition = new Vector3(0, 1, 0);
		return image;
	}

	/// <summary>The large hint has dropped to the bloom image's world height.</summary>
	protected static void HintAtTheBloom(GameObject largeHint) { Assert.Equal(3f, largeHint.transform.position.y, 2); }

	/// <summary>Both page signs have swung upright.</summary>
	protected static void SignsUpright(GameObject prev, GameObject next)
	{
		Assert.Equal(0f, Upright(prev), 2);
		Assert.Equal(0f, Upright(next), 2);
	}

	/// <summary>How far a sign leans from upright, in degrees either way.</summary>
	protected static float Upright(GameObject sign)
	{
		float z = sign.transform.eulerAngles.z;
		return z > 180 ? z - 360 : z;
	}

	/// <summary>A daisy with its sparkle, the particle system the pages throw it with.</summary>
	protected static GameObject Sparkling(GameObject daisy)
	{
		new GameObject("sparkle", typeof(ParticleSystem)).transform.SetParent(daisy.transform);
		return daisy;
	}

	/// <summary>An upward flick that starts on the object.</summary>
	protected static void Flick(Component target)
	{
		Vector2 start = Camera.main.WorldToScreenPoint(target.transform.position);
		Player.Drag(start, start + new Vector2(0, 100), 5);
	}

	/// <summary>The device's microphone hears a tone: loud and low-pitched is a blow.</summary>
	protected static void Hear(float hertz, float amplitude)
	{
		Player.microphone = Enumerable.Range(0, 16384).Select(i => amplitude * Mathf.Sin(2 * Mathf.PI * hertz * i / 11024)).ToArray();
	}
}
