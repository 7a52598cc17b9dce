// Stand-in of the SmartFox client (Sfs2X): an in-memory ISFSObject.

using System.Collections.Generic;

namespace Sfs2X.Entities.Data
{
	public class SFSObject : ISFSObject
	{
		private readonly Dictionary<string, object> data = new Dictionary<string, object>();

		public static SFSObject NewInstance()
		{
			return new SFSObject();
		}

		public bool ContainsKey(string key)
		{
			return data.ContainsKey(key);
		}

		public int GetInt(string key)
		{
			return (int)GetValue(key, true);
		}

		public void PutInt(string key, int val)
		{
			data[key] = val;
		}

		public long GetLong(string key)
		{
			return (long)GetValue(key, true);
		}

		public void PutLong(string key, long val)
		{
			data[key] = val;
		}

		public bool GetBool(string key)
		{
			return (bool)GetValue(key, true);
		}

		public void PutBool(string key, bool val)
		{
			data[key] = val;
		}

		public string GetUtfString(string key)
		{
			return (string)GetValue(key, false);
		}

		public void PutUtfString(string key, string val)
		{
			data[key] = val;
		}

		public ISFSArray GetSFSArray(string key)
		{
			return (ISFSArray)GetValue(key, false);
		}

		public void PutSFSArray(string key, ISFSArray val)
		{
			data[key] = val;
		}

		public ISFSObject GetSFSObject(string key)
		{
			return (ISFSObject)GetValue(key, false);
		}

		public void PutSFSObject(string key, ISFSObject val)
		{
			data[key] = val;
		}

		private object GetValue(string key, bool required)
		{
			object val;
			if (data.TryGetValue(key, out val))
			{
				return val;
			}
			if (required)
			{
				throw new KeyNotFoundException("SFSObject has no key '" + key + "'");
			}
			return null;
		}
	}
}
