// Stand-in for Unity's AndroidJavaObject, AndroidJavaClass, AndroidJavaProxy and AndroidJavaRunnable: no Java here; objects keep their class and arguments and every call is written to Log.
using System.Collections.Generic;

namespace UnityEngine
{
	public delegate void AndroidJavaRunnable();

	public class AndroidJavaObject
	{
		public static List<string> Log = new List<string>();
		public static List<AndroidJavaObject> Created = new List<AndroidJavaObject>();
		static Dictionary<string, object> statics = new Dictionary<string, object>();

		public string ClassName;
		public object[] Args;

		public AndroidJavaObject(string className, params object[] args)
		{
			ClassName = className;
			Args = args;
			Created.Add(this);
			Log.Add("new " + this);
		}

		public void Call(string method, params object[] args) { Record(method, args); }

		public T CallStatic<T>(string method, params object[] args) { return Result<T>(Record(method, args)); }

		public T GetStatic<T>(string field)
		{
			string key = ClassName + "." + field;
			object v;
			if (!statics.TryGetValue(key, out v)) statics[key] = v = Result<T>(key);
			return (T)v;
		}

		string Record(string method, object[] args)
		{
			Log.Add(ClassName + "." + method + "(" + string.Join(", ", args) + ")");
			// The UI thread is this one: a runnable handed to runOnUiThread runs at once.
			if (method == "runOnUiThread" && args.Length == 1 && args[0] is AndroidJavaRunnable)
				((AndroidJavaRunnable)args[0])();
			return ClassName + "." + method;
		}

		AndroidJavaObject() { }

		// A returned Java object: named after what returned it, not logged as created.
		static T Result<T>(string name)
		{
			return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject { ClassName = name, Args = new object[0] } : default(T);
		}

		public override string ToString() { return Args.Length == 0 ? ClassName : ClassName + "(" + string.Join(", ", Args) + ")"; }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	public class AndroidJavaProxy
	{
		readonly string javaInterface;
		public AndroidJavaProxy(string javaInterface) { this.javaInterface = javaInterface; }

		public object Invoke(string methodName, params object[] args)
		{
			return GetType().GetMethod(methodName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic).Invoke(this, args);
		}

		public override string ToString() { return javaInterface; }
	}
}
