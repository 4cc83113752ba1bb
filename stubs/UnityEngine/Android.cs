// Stand-in for Unity's Android bridge; the app's Android activity (ads, billing, analytics, server time) is not here: every call is accepted and does nothing.
using System;

namespace UnityEngine {
	public class AndroidJavaObject {
		public AndroidJavaObject(string className, params object[] args) {}

		public void Call(string methodName, params object[] args) {}

		public ReturnType Call<ReturnType>(string methodName, params object[] args) {
			object result = default(ReturnType);
			if (methodName == "getModel") result = "";
			else if (methodName == "internalGetServerTime") result = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
			else if (methodName == "internalGetTimeLeft") result = -1L;
			return (ReturnType)result;
		}

		public FieldType GetStatic<FieldType>(string fieldName) {
			return (FieldType)(object)new AndroidJavaObject(fieldName);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) : base(className) {}
	}
}
