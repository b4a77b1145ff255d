// Stand-in for Unity's Android bridge (AndroidJavaObject, AndroidJavaClass) and the phone behind it. The
// activity's shareText answers from the older app's preferences file (Android's shared_prefs XML, in the
// folder that ANDROID_SHARED_PREFS names, shared_prefs when unset); startActivity prints the intent it starts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		static readonly Dictionary<string, object> statics = new Dictionary<string, object>
		{
			{ "currentActivity", new AndroidJavaObject("android.app.Activity") },
			{ "ACTION_SEND", "android.intent.action.SEND" },
			{ "EXTRA_SUBJECT", "android.intent.extra.SUBJECT" },
			{ "EXTRA_TEXT", "android.intent.extra.TEXT" },
		};

		readonly string className;
		readonly List<string> extras = new List<string>();
		string action, type, title;
		AndroidJavaObject target;

		public AndroidJavaObject(string className, params object[] args) { this.className = className; }

		public T Call<T>(string methodName, params object[] args) { return (T)Invoke(methodName, args); }
		public void Call(string methodName, params object[] args) { Invoke(methodName, args); }
		public T GetStatic<T>(string fieldName) { return (T)statics[fieldName]; }

		public T CallStatic<T>(string methodName, params object[] args)
		{
			if (methodName != "createChooser") throw new NotSupportedException(className + "." + methodName);
			return (T)(object)new AndroidJavaObject(className) { target = (AndroidJavaObject)args[0], title = (string)args[1] };
		}

		object Invoke(string methodName, object[] args)
		{
			switch (methodName)
			{
				case "setAction": action = (string)args[0]; return this;
				case "setType": type = (string)args[0]; return this;
				case "putExtra": extras.Add(args[0] + "=" + args[1]); return this;
				case "shareText": return SharedPrefsInt((string)args[0], (string)args[1]);
				case "startActivity":
					var chooser = (AndroidJavaObject)args[0];
					var intent = chooser.target;
					Debug.Log(chooser.title + ": " + intent.action + " " + intent.type + " " + string.Join(" ", intent.extras));
					return null;
			}
			throw new NotSupportedException(className + "." + methodName);
		}

		/// <summary>
		/// The int saved under the key in that app's preferences, or -1 where there is no such file or key.
		/// </summary>
		static int SharedPrefsInt(string prefsName, string key)
		{
			var file = Path.Combine(Environment.GetEnvironmentVariable("ANDROID_SHARED_PREFS") ?? "shared_prefs", prefsName + ".xml");
			if (!File.Exists(file)) return -1;
			var entry = XDocument.Load(file).Root.Elements("int").FirstOrDefault(e => (string)e.Attribute("name") == key);
			return entry == null ? -1 : (int)entry.Attribute("value");
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
