// Stand-ins for small outside scripts the game uses: TiltWindow (camera tilt, kept only as a
// component to enable), MicrophoneInput (loudness and pitch of the microphone), Perlin (3D gradient
// noise), Bezier (a cubic curve) and HorizontalScrollSnap (its particle systems stop and start).
using System;
using UnityEngine;

public class TiltWindow : MonoBehaviour { }

public class MicrophoneInput : MonoBehaviour
{
	public float loudness, frequency, sensitivity = 100;
	AudioSource source;

	void Start()
	{
		source = gameObject.AddComponent<AudioSource>();
		source.clip = Microphone.Start(null, true, 10, 11024);
		source.mute = true;
		source.Play();
	}

	void Update()
	{
		var data = new float[256];
		source.GetOutputData(data, 0);
		float sum = 0;
		foreach (float s in data) sum += Math.Abs(s);
		loudness = sum / 256 * sensitivity;
		var spectrum = new float[8192];
		source.GetSpectrumData(spectrum, 0, FFTWindow.BlackmanHarris);
		int peak = 0;
		for (int i = 1; i < spectrum.Length; i++) if (spectrum[i] > spectrum[peak]) peak = i;
		frequency = peak * 11024f / 2 / spectrum.Length;
	}
}

public class Perlin
{
	readonly int[] p = new int[512];

	public Perlin()
	{
		var perm = new int[256];
		for (int i = 0; i < 256; i++) perm[i] = i;
		var rng = new System.Random(0);
		for (int i = 255; i > 0; i--) { int j = rng.Next(i + 1); int t = perm[i]; perm[i] = perm[j]; perm[j] = t; }
		for (int i = 0; i < 512; i++) p[i] = perm[i & 255];
	}

	public float Noise(float x, float y, float z)
	{
		int X = (int)Math.Floor(x) & 255, Y = (int)Math.Floor(y) & 255, Z = (int)Math.Floor(z) & 255;
		x -= (float)Math.Floor(x); y -= (float)Math.Floor(y); z -= (float)Math.Floor(z);
		float u = Fade(x), v = Fade(y), w = Fade(z);
		int A = p[X] + Y, AA = p[A] + Z, AB = p[A + 1] + Z, B = p[X + 1] + Y, BA = p[B] + Z, BB = p[B + 1] + Z;
		return Lerp(w, Lerp(v, Lerp(u, Grad(p[AA], x, y, z), Grad(p[BA], x - 1, y, z)), Lerp(u, Grad(p[AB], x, y - 1, z), Grad(p[BB], x - 1, y - 1, z))),
			Lerp(v, Lerp(u, Grad(p[AA + 1], x, y, z - 1), Grad(p[BA + 1], x - 1, y, z - 1)), Lerp(u, Grad(p[AB + 1], x, y - 1, z - 1), Grad(p[BB + 1], x - 1, y - 1, z - 1))));
	}

	static float Fade(float t) { return t * t * t * (t * (t * 6 - 15) + 10); }
	static float Lerp(float t, float a, float b) { return a + t * (b - a); }
	static float Grad(int hash, float x, float y, float z)
	{
		int h = hash & 15;
		float u = h < 8 ? x : y, v = h < 4 ? y : h == 12 || h == 14 ? x : z;
		return ((h & 1) == 0 ? u : -u) + ((h & 2) == 0 ? v : -v);
	}
}

public class Bezier
{
	public Vector3 p0, p1, p2, p3;
	public Bezier(Vector3 v0, Vector3 v1, Vector3 v2, Vector3 v3) { p0 = v0; p1 = v1; p2 = v2; p3 = v3; }
	public Vector3 GetPointAtTime(float t)
	{
		float u = 1 - t;
		return u * u * u * p0 + 3 * u * u * t * p1 + 3 * u * t * t * p2 + t * t * t * p3;
	}
}

namespace UnityEngine.UI.Extensions
{
	public class HorizontalScrollSnap : MonoBehaviour
	{
		public void stopParticles() { foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) p.Stop(); }
		public void startParticles() { foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) p.Play(); }
	}
}
