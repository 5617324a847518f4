// Stand-in for Unity's audio: clips (length from a WAV header, or made in code), sources that play
// for their clip's length in game time, and the microphone, whose clip gives the device's samples
// (Player.microphone) to GetOutputData and their spectrum to GetSpectrumData.
using System;

namespace UnityEngine
{
	public enum FFTWindow { Rectangular, Triangle, Hamming, Hanning, Blackman, BlackmanHarris }

	public class AudioClip : Object
	{
		public int samples = 44100, frequency = 44100, channels = 1;
		[NonSerialized] internal bool m_Microphone;
		public float length { get { return (float)samples / frequency; } }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
		}
		internal static AudioClip FromWav(string name, byte[] wav)
		{
			int channels = BitConverter.ToInt16(wav, 22), rate = BitConverter.ToInt32(wav, 24), bits = BitConverter.ToInt16(wav, 34);
			int pos = 12;
			while (pos + 8 <= wav.Length && System.Text.Encoding.ASCII.GetString(wav, pos, 4) != "data") pos += 8 + BitConverter.ToInt32(wav, pos + 4);
			int bytes = BitConverter.ToInt32(wav, pos + 4);
			return Create(name, bytes / (channels * bits / 8), channels, rate, false);
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool loop, mute, playOnAwake = true;
		[NonSerialized] bool m_Playing, m_Paused;
		[NonSerialized] float m_Start, m_PausedAt, m_OneShotUntil = -1;

		public bool isPlaying
		{
			get
			{
				if (Time.time < m_OneShotUntil) return true;
				if (!m_Playing || m_Paused || clip == null) return false;
				return loop || clip.m_Microphone || Time.time - m_Start < clip.length / Math.Abs(pitch);
			}
		}
		public float time
		{
			get
			{
				if (clip == null || !m_Playing) return 0;
				float t = ((m_Paused ? m_PausedAt : Time.time) - m_Start) * Math.Abs(pitch);
				return loop ? t % clip.length : Math.Min(t, clip.length);
			}
			set { m_Start = Time.time - value / Math.Abs(pitch); }
		}
		internal override void OnAdded() { }
		public void Play()
		{
			m_Playing = true; m_Paused = false; m_Start = Time.time;
			// Play also prints the clip's name through Player.Log for any clip but the
			// microphone's, while Unity's Play prints nothing.
			if (clip != null && !clip.m_Microphone) Player.Log("Sound: " + clip.name);
		}
		public void Stop() { m_Playing = false; m_Paused = false; m_OneShotUntil = -1; }
		public void Pause() { if (m_Playing && !m_Paused) { m_Paused = true; m_PausedAt = Time.time; } }
		public void UnPause() { if (m_Paused) { m_Paused = false; m_Start += Time.time - m_PausedAt; } }
		public void PlayOneShot(AudioClip c) { PlayOneShot(c, 1); }
		/// <summary>
		/// The volumeScale argument and the volume field are both ignored here, whereas Unity
		/// scales a one-shot's loudness by both.
		/// </summary>
		public void PlayOneShot(AudioClip c, float volumeScale)
		{
			if (c == null) return;
			m_OneShotUntil = Math.Max(m_OneShotUntil, Time.time + c.length / Math.Abs(pitch));
			Player.Log("Sound: " + c.name);
		}

		// The device's samples, newest last, repeated to fill what is asked for.
		float[] Heard(int n)
		{
			var data = new float[n];
			float[] mic = Player.microphone;
			// Only a playing microphone clip yields samples, and any other clip leaves the buffer
			// at zero, while Unity returns what the source is playing.
			if (clip == null || !clip.m_Microphone || !isPlaying || mic.Length == 0) return data;
			for (int i = 0; i < n; i++) data[i] = mic[(mic.Length - n % mic.Length + i) % mic.Length];
			return data;
		}
		/// <summary>
		/// The channel argument is ignored, while Unity reads the channel it names.
		/// </summary>
		public void GetOutputData(float[] samples, int channel) { Array.Copy(Heard(samples.Length), samples, samples.Length); }

		/// <summary>Magnitudes of a windowed FFT over twice as many samples as bins, as Unity's.</summary>
		public void GetSpectrumData(float[] samples, int channel, FFTWindow window)
		{
			// Nothing checks that the array length is a power of two from 64 to 8192. Unity logs
			// an error for other lengths.
			int n = samples.Length * 2;
			float[] x = Heard(n);
			var re = new double[n];
			var im = new double[n];
			for (int i = 0; i < n; i++)
			{
				double a = 2 * Math.PI * i / (n - 1), w = 1;
				if (window == FFTWindow.BlackmanHarris) w = 0.35875 - 0.48829 * Math.Cos(a) + 0.14128 * Math.Cos(2 * a) - 0.01168 * Math.Cos(3 * a);
				else if (window == FFTWindow.Blackman) w = 0.42 - 0.5 * Math.Cos(a) + 0.08 * Math.Cos(2 * a);
				else if (window == FFTWindow.Hamming) w = 0.54 - 0.46 * Math.Cos(a);
				else if (window == FFTWindow.Hanning) w = 0.5 - 0.5 * Math.Cos(a);
				else if (window == FFTWindow.Triangle) w = 1 - Math.Abs(2.0 * i / (n - 1) - 1);
				re[i] = x[i] * w;
			}
			for (int i = 1, j = 0; i < n; i++)
			{
				int bit = n >> 1;
				for (; (j & bit) != 0; bit >>= 1) j ^= bit;
				j ^= bit;
				if (i < j) { double t = re[i]; re[i] = re[j]; re[j] = t; t = im[i]; im[i] = im[j]; im[j] = t; }
			}
			for (int len = 2; len <= n; len <<= 1)
			{
				double ang = -2 * Math.PI / len;
				for (int i = 0; i < n; i += len)
					for (int k = 0; k < len / 2; k++)
					{
						double wr = Math.Cos(ang * k), wi = Math.Sin(ang * k);
						int p = i + k, q = i + k + len / 2;
						double tr = re[q] * wr - im[q] * wi, ti = re[q] * wi + im[q] * wr;
						re[q] = re[p] - tr; im[q] = im[p] - ti; re[p] += tr; im[p] += ti;
					}
			}
			for (int k = 0; k < samples.Length; k++) samples[k] = (float)(Math.Sqrt(re[k] * re[k] + im[k] * im[k]) / n);
		}
	}

	public static class Microphone
	{
		static bool recording;
		static void ResetStatics() { recording = false; }
		// A device without a microphone, or one whose use is denied, has Player.microphone null.
		public static string[] devices { get { return Player.microphone == null ? new string[0] : new[] { "Built-in Microphone" }; } }
		public static AudioClip Start(string device, bool loop, int lengthSec, int frequency)
		{
			if (Player.microphone == null) return null;
			recording = true;
			var clip = AudioClip.Create("Microphone", lengthSec * frequency, 1, frequency, true);
			clip.m_Microphone = true;
			return clip;
		}
		public static void End(string device) { recording = false; }
		public static bool IsRecording(string device) { return recording; }
		// Recording has always begun by the time it is asked.
		public static int GetPosition(string device) { return recording ? 1 + (int)(Time.time * 11024) : 0; }
	}
}
