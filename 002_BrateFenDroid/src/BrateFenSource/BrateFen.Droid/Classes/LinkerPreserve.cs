using System;
using Akavache.Sqlite3;

namespace BrateFen.Droid
{
	// just need to make sure the assembly gets included
	[Preserve]
	public static class LinkerPreserve
	{
		static LinkerPreserve()
		{
			throw new Exception(typeof(SQLitePersistentBlobCache).FullName);
		}
	}

	public class PreserveAttribute : global::System.Attribute
	{
	}
}
