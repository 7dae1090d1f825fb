// Stand-in for the phone that the game asks through the engine's Java bridge (AndroidJavaClass,
// AndroidJavaObject): a device with no SIM and no radio, in this machine's time zone.
// Any other class or member throws, as a missing one does on a device.
using System;

namespace UnityEngine
{
	public class AndroidJavaException : Exception
	{
		public AndroidJavaException(string message) : base(message) { }
	}

	public class AndroidJavaObject
	{
		readonly string className;

		internal AndroidJavaObject(string className, bool instance) { this.className = className; }

		public T Call<T>(string methodName, params object[] args) => (T)Phone.Member(className, methodName);
		public T CallStatic<T>(string methodName, params object[] args) => (T)Phone.Member(className, methodName);
		public T GetStatic<T>(string fieldName) => (T)Phone.Member(className, fieldName);
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, false) { }
	}

	static class Phone
	{
		internal static object Member(string className, string member)
		{
			switch (className + "." + member)
			{
				case "com.unity3d.player.UnityPlayer.currentActivity": return new AndroidJavaObject("android.app.Activity", true);
				case "android.content.Context.TELEPHONY_SERVICE": return "phone";
				case "android.app.Activity.getSystemService": return new AndroidJavaObject("android.telephony.TelephonyManager", true);
				case "android.telephony.TelephonyManager.getSimCountryIso": return "";
				case "android.telephony.TelephonyManager.getNetworkCountryIso": return "";
				case "android.telephony.TelephonyManager.getPhoneType": return 0;
				case "android.telephony.TelephonyManager.PHONE_TYPE_CDMA": return 2;
				case "java.util.TimeZone.getDefault": return new AndroidJavaObject("java.util.TimeZone", true);
				case "java.util.TimeZone.getID": return TimeZoneInfo.Local.Id;
				default: throw new AndroidJavaException("java.lang.NoSuchMethodError: " + className + "." + member);
			}
		}
	}
}
