/*
 * Calls static methods of an Android Java class whose name is runtime data entries 0 to 3 joined
 * together; entry 4 names a method with no arguments, entry 5 one taking a string.
 */
using UnityEngine;
public class FenneRoNative {
	private static string GetFirst() {
		string result = string.Empty;
		for (int i = 0; i < 4; i++)
		{
			result += RuntimeData.Instance.GetData(i);
		}
		return result;
	}

	public static string GetFuncA()
	{
		using( var _class = new AndroidJavaClass( GetFirst() ) ) {
			return _class.CallStatic<string>(RuntimeData.Instance.GetData(4));
		}
	}

	public static string GetDirectory(string name)
	{
		using( var _class = new AndroidJavaClass( GetFirst() ) ) {
			return _class.CallStatic<string>(RuntimeData.Instance.GetData(5), (object)name);
		}
	}
}
