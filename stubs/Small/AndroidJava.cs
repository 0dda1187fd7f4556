// Stand-in for Unity's UnityEngine.AndroidJavaObject and AndroidJavaClass (not Unity's code): there is no Java VM.
// Objects answer plain values: the only query the game makes, the battery level, reads a full battery
// (getIntExtra "level" and "scale" both give 100); other calls give a blank object or the type's default.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args) { }

		public T Call<T>(string methodName, params object[] args) { return Answer<T>(methodName, args); }
		public T GetStatic<T>(string fieldName) { return Answer<T>(fieldName, new object[0]); }

		public void Dispose() { }

		static T Answer<T>(string name, object[] args)
		{
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(name);
			if (typeof(T) == typeof(int) && name == "getIntExtra" && args != null && args.Length > 0 && (args[0] as string == "level" || args[0] as string == "scale")) return (T)(object)100;
			return default(T);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
