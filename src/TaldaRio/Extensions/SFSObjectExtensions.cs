/*
 * Reads SmartFox object values with a fallback: each method checks ContainsKey and returns the
 * given default when the key is absent, otherwise the matching typed getter's result. The check
 * covers only whether the key is present, not the type of its value.
 */
using Sfs2X.Entities.Data;

namespace TaldaRio.Extensions
{
	/// <summary>
	/// Typed reads of a SmartFox object that give the default when the key is missing.
	/// </summary>
	public static class SFSObjectExtensions
	{
		public static int GetInt(this ISFSObject obj, string key, int def)
		{
			return obj.ContainsKey(key) ? obj.GetInt(key) : def;
		}

		public static long GetLong(this ISFSObject obj, string key, long def)
		{
			return obj.ContainsKey(key) ? obj.GetLong(key) : def;
		}

		public static bool GetBool(this ISFSObject obj, string key, bool def)
		{
			return obj.ContainsKey(key) ? obj.GetBool(key) : def;
		}

		public static string GetString(this ISFSObject obj, string key, string def)
		{
			// Strings are read with GetUtfString.
			return obj.ContainsKey(key) ? obj.GetUtfString(key) : def;
		}

		public static ISFSArray GetArray(this ISFSObject obj, string key, ISFSArray def)
		{
			return obj.ContainsKey(key) ? obj.GetSFSArray(key) : def;
		}

		public static ISFSObject GetObject(this ISFSObject obj, string key, ISFSObject def)
		{
			return obj.ContainsKey(key) ? obj.GetSFSObject(key) : def;
		}
	}
}
