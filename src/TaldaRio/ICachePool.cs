namespace TaldaRio
{
	/// <summary>
	/// Interface used by CachePools.
	/// </summary>
	public interface ICachePool<T> where T: class
	{
		/// <summary>
		/// Objects taken with GetInstance go back through Release; T must be a reference type.
		/// </summary>
		T GetInstance();
		void Release(T obj);
	}
}
