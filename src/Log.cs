/*
 * Keeps, for each string id, the latest value passed to watch together with the Time.time it
 * arrived. A repeated id overwrites its entry, and ToString prints the time to three decimals
 * before the value.
 */
using UnityEngine;
using System.Collections.Generic;

public struct LogData
{
	public object log;
	public float time;

	public override string ToString()
	{
		return string.Format ("{0:F3} : {1}", time, log);
	}
}

public class Log
{
	public static Dictionary<string, LogData> watchLogs = new Dictionary<string, LogData>();
	public static void watch(string id, object value)
	{
		if (watchLogs.ContainsKey (id) == false)
		{
			LogData d;
			d = new LogData ();
			d.time = Time.time;
			d.log = value;

			watchLogs.Add(id, d);
		}
		else
		{
			LogData d;
			d = new LogData ();
			d.time = Time.time;
			d.log = value;
			watchLogs [id] = d;
		}
	}
}
