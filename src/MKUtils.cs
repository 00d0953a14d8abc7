///
/// MKUtils version 130121
/// Utilities functions common throughout the patching process
/// 

using System;
using UnityEngine;

public class MKUtils
{
	/// Description >
	/// First removes the useless information from the string
	/// then changes all character to lower case
	/// 
	/// @param str,the input string
	/// @return str, the modified string
	/// 
	public static string AdjustPatchString(string str)
	{
		// Newlines and tabs are removed anywhere in the string, but inner spaces and '\r' stay.
		// Example: " Ab\tC\n" becomes "abc".
		return str.Trim().Replace("\n", string.Empty).Replace("\t", string.Empty).ToLower();
	}

}
