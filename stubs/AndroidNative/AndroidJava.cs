// Stand-in for the engine's Java bridge on Android (AndroidJavaClass, AndroidJavaObject, AndroidJNI, AndroidJNIHelper): the device is not rebuilt; calls are logged and answer defaults.
using System;
using System.Linq;

namespace UnityEngine
{
#pragma warning disable CS8981
	public struct jvalue { }
#pragma warning restore CS8981

	public class AndroidJavaObject : IDisposable
	{
		protected string className;

		public AndroidJavaObject(string className, params object[] args) { this.className = className; }

		/// <summary>
		/// Both give IntPtr.Zero here, whereas Unity returns the live JNI class and object
		/// references.
		/// </summary>
		public IntPtr GetRawClass() { return IntPtr.Zero; }
		public IntPtr GetRawObject() { return IntPtr.Zero; }
		public void Dispose() { }
		public override string ToString() { return className; }

		public T GetStatic<T>(string fieldName) { return default(T); }

		public void CallStatic(string methodName, params object[] args) { Log(methodName, args); }

		public T CallStatic<T>(string methodName, params object[] args)
		{
			Log(methodName, args);
			return default(T);
		}

		void Log(string methodName, object[] args)
		{
			Engine.Print("java: " + className + "." + methodName + "(" + string.Join(", ", args.Select(a => "" + a)) + ")");
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	public static class AndroidJNIHelper
	{
		/// <summary>
		/// This is zero here too, and CallObjectMethod below calls nothing, whereas Unity's JNI
		/// calls reach the Java VM.
		/// </summary>
		public static IntPtr GetMethodID(IntPtr javaClass, string methodName, string signature) { return IntPtr.Zero; }
		public static jvalue[] CreateJNIArgArray(object[] args) { return new jvalue[args.Length]; }
	}

	public static class AndroidJNI
	{
		public static IntPtr CallObjectMethod(IntPtr obj, IntPtr methodID, jvalue[] args) { return IntPtr.Zero; }
	}
}
