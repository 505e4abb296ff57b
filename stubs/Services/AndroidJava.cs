// Stand-in for the Android Java bridge: java.util.Locale's getDefault, getLanguage and getISO3Language are
// answered from this machine's culture; any other class or call throws, as the bridge does where the class
// doesn't exist.
using System;
using System.Globalization;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		readonly CultureInfo locale;
		internal AndroidJavaObject(CultureInfo locale) { this.locale = locale; }

		public T Call<T>(string methodName) => (T)(object)(locale == null ? null
			: methodName == "getLanguage" ? locale.TwoLetterISOLanguageName
			: methodName == "getISO3Language" ? locale.ThreeLetterISOLanguageName : null)
			?? throw new Exception("java.lang.NoSuchMethodError: " + methodName);
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(null)
		{
			if (className != "java.util.Locale") throw new Exception("java.lang.ClassNotFoundException: " + className);
		}

		public T CallStatic<T>(string methodName) => methodName == "getDefault"
			? (T)(object)new AndroidJavaObject(CultureInfo.CurrentCulture)
			: throw new Exception("java.lang.NoSuchMethodError: " + methodName);
	}
}
