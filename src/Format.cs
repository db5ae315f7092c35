/*
 * Fills message templates either by position, splitting on each %s, or by regex-replacing every
 * occurrence of each Hashtable key.
 */
using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;

[System.Serializable]
public class Format
{
	public static string Replace( string f, string[] str )
	{
		string[] ss = Regex.Split( f, "%s" );
		string dst = null;

		// If placeholders and arguments differ in count, the template comes back unchanged; for
		// example, "a%sb" splits into two parts and needs exactly one argument.
		if( ( ss.Length - 1 ) != str.Length ) {
			return f;
		}
		
		int i = 0;
		for( ; i < (ss.Length - 1); i++ ) {
			dst += ss[i] + str[i];
		}
		dst += ss[i];
		
		return dst;
	}
	
	public static string Replace( string f, Hashtable str )
	{
		string dst = f;
		
		foreach( string key in str.Keys ) {
			string tmpkey = Regex.Replace( key, @"\$", @"\$" );
			dst = Regex.Replace( dst, tmpkey, str[key] as string );
		}
		
		return dst;
	}
}
