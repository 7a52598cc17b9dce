using System;
using System.Collections.Generic;
using Sfs2X.Entities.Data;

namespace TaldaRio
{
	/// <summary>
	/// Base of the typed views over a server SFS object. A subclass declares a public constructor
	/// taking the object and reads its fields from rawObj; lists and nested wrappers are built in
	/// UpdateObject, which the constructor runs once.
	/// </summary>
	public abstract class SFSObjectWrapper<T> where T : SFSObjectWrapper<T>
	{
		/// <summary>
		/// The wrapped server object.
		/// </summary>
		protected ISFSObject rawObj;

		/// <summary>
		/// Wraps obj, which must be an ISFSObject, and reads it with UpdateObject.
		/// </summary>
		public SFSObjectWrapper(object obj)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}
			rawObj = (ISFSObject)obj;
			UpdateObject();
		}

		/// <summary>
		/// Reads again what is built from rawObj (nested lists and wrappers). Called by the
		/// constructor; overrides call the base first.
		/// </summary>
		public virtual void UpdateObject()
		{
		}

		/// <summary>
		/// Wraps every object of the array, in order; a null array gives an empty list.
		/// </summary>
		public static List<T> CreateFromArray(ISFSArray array)
		{
			List<T> list = new List<T>();
			if (array != null)
			{
				for (int i = 0; i < array.Size(); i++)
				{
					list.Add(Create(array.GetSFSObject(i)));
				}
			}
			return list;
		}

		/// <summary>
		/// Wraps obj, or gives null when obj is null.
		/// </summary>
		public static T CreateOrNull(ISFSObject obj)
		{
			return obj == null ? null : Create(obj);
		}

		private static T Create(ISFSObject obj)
		{
			return (T)Activator.CreateInstance(typeof(T), obj);
		}
	}
}
