/*
 * Persists a log record in PlayerPrefs under LOGKEY. load replaces EntityManager's instance with
 * the stored one when present, stamps the current local time, then saves straight back. Every load
 * therefore also rewrites the stored record.
 */
using System;
using System.Collections.Generic;

namespace Race
{
	public class LogEntity
	{
		public const string LOGKEY = "LogEntity";
		public string LogTime;
		public Dictionary<int,int>_try = new Dictionary<int, int>();

		public LogEntity ()
		{
		}

		public static void save()
		{
			PlayerPrefsHelper.Save<LogEntity>(LOGKEY, Singleton<EntityManager>.Instance._logEntity);
		}

		public static void load()
		{
			var  log = PlayerPrefsHelper.Get<LogEntity>(LOGKEY);
			if (log != null)
			{
				Singleton<EntityManager>.Instance._logEntity = log;
			}
			Singleton<EntityManager>.Instance._logEntity.LogTime = System.DateTime.Now.ToString();
			LogEntity.save();
		}
	}
}
