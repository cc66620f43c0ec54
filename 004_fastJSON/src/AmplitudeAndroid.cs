/*
 * Static bridge from Unity to the Amplitude Android SDK through JNI, where every call returns at
 * once on other platforms. The static constructor loads the Java Amplitude class. Initialize
 * passes the current activity, app id and user id, and later calls return early. LogEvent converts
 * a dictionary into an org.json.JSONObject by wrapping each value as a Java Boolean, Integer,
 * Double or String and calling the matching put overload.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AmplitudeAndroid : MonoBehaviour
{
	static AndroidJavaClass ampAgent;
	static AndroidJavaObject _plugin;
	static bool initialized;
	static AmplitudeAndroid()
	{
		if(Application.platform != RuntimePlatform.Android) return;
		ampAgent = new AndroidJavaClass("com.amplitude.api.Amplitude");
	}
	
	public static void Initialize(string appId, string userId)
	{
		if(Application.platform != RuntimePlatform.Android) return;
		if(initialized) return;
        // Looks up Unity's current activity to pass as the first argument of initialize.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        	ampAgent.CallStatic("initialize", jo, appId, userId);
		initialized = true;
	}
	
	public static void StartSession()
	{
		if(Application.platform != RuntimePlatform.Android) return;
        	ampAgent.CallStatic("startSession");
	}
	
	public static void EndSession()
	{
		if(Application.platform != RuntimePlatform.Android) return;
        	ampAgent.CallStatic("endSession");
	}
	
	public static void UploadEvents()
	{
		if(Application.platform != RuntimePlatform.Android) return;
        	ampAgent.CallStatic("uploadEvents");
	}
	
	public static void LogEvent(string eventName, Dictionary<string, object> variables)
	{
		if(Application.platform != RuntimePlatform.Android) return;
		// A null dictionary logs the event name alone, without a properties object.
		if (variables != null)
		{
		    using (AndroidJavaObject jsonObject = new AndroidJavaObject("org.json.JSONObject"))
		    {
			// Raw class handle used below to resolve the put overload for each value's type.
			IntPtr JSONObjectClass = jsonObject.GetRawClass();
			// One array is reused for every pair; Put clears its slots after each call.
			object[] arguments = new object[2];
			foreach(KeyValuePair<string, object> keyVal in variables)
			{
			    // The key and value wrappers are disposed after each put, releasing their Java
			    // references.
			    using (AndroidJavaObject tempKey = new AndroidJavaObject("java.lang.String",  keyVal.Key))
			    using (AndroidJavaObject tempVal = JavaObjectFromValue(keyVal.Value))
			    {
				Put(arguments, tempKey, tempVal, PutMethodFromType(JSONObjectClass, tempVal), jsonObject);
			    }				
			}
			ampAgent.CallStatic("logEvent", eventName, jsonObject);
			
		    }
		}
		else
		{
			ampAgent.CallStatic("logEvent", eventName);
		}
	}

	static void Put(object[] arguments, AndroidJavaObject key, AndroidJavaObject val, IntPtr putMethod, AndroidJavaObject jsonObject)
	{
		arguments[0] = key;
		arguments[1] = val;
		jvalue[] jniArgs = AndroidJNIHelper.CreateJNIArgArray(arguments);
		// put returns the JSONObject itself, so the returned local reference is deleted to keep a
		// large dictionary from filling the JNI local reference table.
		IntPtr ret = AndroidJNI.CallObjectMethod(jsonObject.GetRawObject(), putMethod, jniArgs);
		arguments[0] = null;
		arguments[1] = null;
		AndroidJNI.DeleteLocalRef(ret);
	}

	/// <summary>
	/// Booleans and ints keep their Java types, while floats and doubles go through their text:
	/// 1.5f becomes "1.5" passed to the Double constructor. Any other type, such as a long 5,
	/// becomes the Java String "5", as does a value whose constructor throws. A null value throws
	/// at o.ToString().
	/// </summary>
	static AndroidJavaObject JavaObjectFromValue(object o)
	{ //Bool, Int, Float, Double or String
		try
		{
			if(o is Boolean) return new AndroidJavaObject("java.lang.Boolean", o);
			if(o is Int32) return new AndroidJavaObject("java.lang.Integer", o);
			if(o is Single || o is Double) return new AndroidJavaObject("java.lang.Double", o.ToString());
		}
		catch(Exception e)
		{
			Debug.Log("e: " + e.Message);
		}
		return new AndroidJavaObject("java.lang.String", o.ToString());
	}

	/// <summary>
	/// Matches the wrapper's JNI signature prefix to a typed put overload; anything unmatched uses
	/// put(String, Object).
	/// </summary>
	static IntPtr PutMethodFromType(IntPtr rawClass, AndroidJavaObject o)
	{
		string jniSig = AndroidJNIHelper.GetSignature(o);
		if(jniSig.StartsWith("Ljava.lang.Boolean"))
		{
			return AndroidJNIHelper.GetMethodID(rawClass, "put", "(Ljava/lang/String;Ljava/lang/Boolean;)Lorg/json/JSONObject;");
		}
		else if(jniSig.StartsWith("Ljava.lang.Integer"))
		{
			return AndroidJNIHelper.GetMethodID(rawClass, "put", "(Ljava/lang/String;Ljava/lang/Integer;)Lorg/json/JSONObject;");
		}
		else if(jniSig.StartsWith("Ljava.lang.Double") )
		{
			return AndroidJNIHelper.GetMethodID(rawClass, "put", "(Ljava/lang/String;Ljava/lang/Double;)Lorg/json/JSONObject;");
		}
		return AndroidJNIHelper.GetMethodID(rawClass, "put", "(Ljava/lang/String;Ljava/lang/Object;)Lorg/json/JSONObject;");
	}
}
