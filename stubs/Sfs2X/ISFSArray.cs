// Stand-in of the SmartFox client (Sfs2X): the typed array that the server sends.

namespace Sfs2X.Entities.Data
{
	/// <summary>
	/// An ordered array of typed values.
	/// </summary>
	public interface ISFSArray
	{
		int Size();

		ISFSObject GetSFSObject(int index);

		void AddSFSObject(ISFSObject val);
	}
}
