// Stand-in of the SmartFox client (Sfs2X): an in-memory ISFSArray.

using System.Collections.Generic;

namespace Sfs2X.Entities.Data
{
	public class SFSArray : ISFSArray
	{
		private readonly List<object> data = new List<object>();

		public static SFSArray NewInstance()
		{
			return new SFSArray();
		}

		public int Size()
		{
			return data.Count;
		}

		/// <summary>
		/// The object at the index; throws when the index is out of range or the element is not
		/// an object.
		/// </summary>
		public ISFSObject GetSFSObject(int index)
		{
			return (ISFSObject)data[index];
		}

		public void AddSFSObject(ISFSObject val)
		{
			data.Add(val);
		}
	}
}
