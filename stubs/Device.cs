// Stand-ins for the device's native bridges: Unity's AndroidJavaClass/AndroidJavaObject (each call
// is kept in AndroidJavaObject.calls), iPhoneInput, and the iPhoneSpeaker plug-in.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		public static List<object[]> calls = new List<object[]>();
		static void ResetStatics() { calls.Clear(); }
		public string className;
		public AndroidJavaObject(string className, params object[] args) { this.className = className; }
		/// <summary>
		/// Gives a new object named class.field, or null for other types, while Unity reads the
		/// real Java static field.
		/// </summary>
		public T GetStatic<T>(string field) where T : class
		{
			if (typeof(T) == typeof(AndroidJavaObject)) return new AndroidJavaObject(className + "." + field) as T;
			return null;
		}
		public void CallStatic(string method, params object[] args) { calls.Add(new object[] { className, method, args }); }
		public void Call(string method, params object[] args) { calls.Add(new object[] { className, method, args }); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	public static class iPhoneInput
	{
		public static Vector3 acceleration { get { return Input.acceleration; } }
	}
}

public static class iPhoneSpeaker
{
	public static int forced;
	public static void ForceToSpeaker() { forced++; }
}
