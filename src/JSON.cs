/*
 * Builds a JSON object string by hand from a string-keyed dictionary, writing each value according
 * to its runtime type. Numbers and JSONObject values are written as-is, booleans as true or false,
 * arrays of strings and numbers as JSON arrays, a Dictionary<string, string> as one object wrapped
 * in an array, and anything else as a quoted string. String contents are altered rather than
 * escaped: double quotes become two single quotes and backslashes are removed.
 */
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class JSON
{
	private static readonly string TRUE = "true";
	private static readonly string FALSE = "false";

	private static string dicToJsonString(Dictionary<string, object> paramData)
	{		  
		StringBuilder buf = new StringBuilder();
		buf.Append("{");
		
		// A null dictionary is replaced by an empty one, so the result is "{}".
		if(paramData == null)
		{
			paramData = new Dictionary<string, object>();
		}
		else if(paramData.Count > 0)
		{
			int i = 0;
			foreach(KeyValuePair<string, object> kv in paramData)
			{
				if(i != 0)
				{
					buf.Append(",");
				}
				
				buf.Append("\"");
				// Keys are URL-escaped, not JSON-escaped, so characters like spaces appear
				// percent-encoded.
				buf.Append(WWW.EscapeURL(kv.Key));
				buf.Append("\":");
				
				// These values go through StringBuilder.Append, so their text comes from the
				// runtime's default formatting.
				if(kv.Value is int || kv.Value is double || kv.Value is float || kv.Value is long || kv.Value is JSONObject)
				{
					buf.Append(kv.Value);
				}
				else if(kv.Value is bool)
				{
					buf.Append((bool)kv.Value ? TRUE : FALSE);
				}
				else if(kv.Value is string[])
				{
					StringBuilder strArray = new StringBuilder();
					string[] arr = (string[])kv.Value;
					for(int j = 0; j < arr.Length; ++j)
					{
						if(j != 0)
						{
							strArray.Append(",");
						}
						// A null array element becomes an empty string, written as "".
						string tempStr = arr[j] ?? string.Empty;
						strArray.Append("\"");
						strArray.Append(tempStr.Replace("\"", "''").Replace("\\", string.Empty));
						strArray.Append("\"");
					}
					
					buf.Append("[");
					buf.Append(strArray);
					buf.Append("]");
				}
				else if(kv.Value is int[])
				{
					StringBuilder intArray = new StringBuilder();
					int[] arr = (int[])kv.Value;
					for(int j = 0; j < arr.Length; ++j)
					{
						if(j != 0)
						{
							intArray.Append(",");
						}
						intArray.Append(arr[j]);
					}
					
					buf.Append("[");
					buf.Append(intArray);
					buf.Append("]");
				}
				else if(kv.Value is long[])
				{
					StringBuilder longArray = new StringBuilder();
					long[] arr = (long[])kv.Value;
					for(int j = 0; j < arr.Length; ++j)
					{
						if(j != 0)
						{
							longArray.Append(",");
						}
						longArray.Append(arr[j]);
					}
					
					buf.Append("[");
					buf.Append(longArray);
					buf.Append("]");
				}
				else if(kv.Value is float[])
				{
					StringBuilder floatArray = new StringBuilder();
					float[] arr = (float[])kv.Value;
					for(int j = 0; j < arr.Length; ++j)
					{
						if(j != 0)
						{
							floatArray.Append(",");
						}
						floatArray.Append(arr[j]);
					}
					
					buf.Append("[");
					buf.Append(floatArray);
					buf.Append("]");
				}
				else if(kv.Value is double[])
				{
					StringBuilder doubleArray = new StringBuilder();
					double[] arr = (double[])kv.Value;
					for(int j = 0; j < arr.Length; ++j)
					{
						if(j != 0)
						{
							doubleArray.Append(",");
						}
						doubleArray.Append(arr[j]);
					}
					
					buf.Append("[");
					buf.Append(doubleArray);
					buf.Append("]");
				}
				else if(kv.Value is Dictionary<string, string>)
				{
					StringBuilder dicArray = new StringBuilder();
					int j = 0;
					
					buf.Append("[");
					// Keys and values are written as given, with no replacement of quotes or
					// backslashes, unlike the string branches.
					foreach(KeyValuePair<string, string> pair in (Dictionary<string, string>)kv.Value) 
					{
						if(j > 0)
						{
							dicArray.Append(",");
						}
						dicArray.Append("\"");
						dicArray.Append (pair.Key);
						dicArray.Append("\":\"");
						dicArray.Append (pair.Value);
						dicArray.Append("\"");
						j++;
					}
					// All pairs form a single object, so the output is [{"k":"v",...}]; an empty
					// dictionary gives [{}].
					buf.Append("{");
					buf.Append(dicArray);
					buf.Append("}");
					
					buf.Append("]");
				}
				else if(kv.Value == null)
				{
					// A null value is written as an empty string "", not as JSON null.
					buf.Append("\"\"");
				}
				else
				{
					buf.Append("\"");
					buf.Append(kv.Value.ToString().Replace("\"", "''").Replace("\\", string.Empty));
					buf.Append("\"");
				}				
				++i;
			}
		}	
		buf.Append("}");
		return buf.ToString();
	}
}
