// Stand-in of the SmartFox client (Sfs2X): the typed key/value object that the server sends.

namespace Sfs2X.Entities.Data
{
	/// <summary>
	/// A typed key/value object. Reading a missing key gives null for the reference kinds
	/// (strings, objects, arrays) and throws for the value kinds; reading a key as another
	/// type than it was put with throws.
	/// </summary>
	public interface ISFSObject
	{
		bool ContainsKey(string key);

		int GetInt(string key);

		void PutInt(string key, int val);

		long GetLong(string key);

		void PutLong(string key, long val);

		bool GetBool(string key);

		void PutBool(string key, bool val);

		string GetUtfString(string key);

		void PutUtfString(string key, string val);

		ISFSArray GetSFSArray(string key);

		void PutSFSArray(string key, ISFSArray val);

		ISFSObject GetSFSObject(string key);

		void PutSFSObject(string key, ISFSObject val);
	}
}
