using BelneVel.Common.ApplicationServices.CodeEdit;
using System;
using System.Collections;

namespace BelneVel.Common.Technology.TechHandler2
{
	/// <summary>
	/// Holds one set of names for each combination of file name and prefixes.
	/// </summary>
	public static class NameCache
	{
		private static Hashtable fileCaches;

		/// <summary>
		/// Gets or sets the actual open file name.
		/// </summary>
		/// <value>The actual open file name.</value>
		public static string ActualOpenFileName { get; set; }

		/// <summary>
		/// Gets or sets the actual prefixes.
		/// </summary>
		/// <value>The actual prefixes.</value>
		public static string ActualPrefixes { get; set; }

		private static Hashtable FileCaches
		{
			get
			{
				if (fileCaches == null)
				{
					// The keys ignore case, so "A.SRC" and "a.src" share one cache.
					fileCaches = new Hashtable(StringComparer.OrdinalIgnoreCase);
				}
				return fileCaches;
			}
		}

		/// <summary>
		/// Gets or sets the Dat.
		/// </summary>
		/// <value>The Dat.</value>
		public static ICodeRead Dat { get; set; }

		/// <summary>
		/// Adds the name to the cache of the open file, creating that cache if needed; a duplicate
		/// name is ignored.
		/// </summary>
		public static void Add(string name)
		{
			string key = name;
			// The key is the file name joined with the prefixes, so the same file with other
			// prefixes gets a separate cache.
			string fileKey = ActualOpenFileName + ActualPrefixes;
			if (!FileCaches.Contains(fileKey))
			{
				Hashtable hashtable = new Hashtable
				{
					{
						key,
						name
					}
				};
				FileCaches.Add(fileKey, hashtable);
				return;
			}
			Hashtable fileCache = FileCaches[fileKey] as Hashtable;
			if (fileCache != null && !fileCache.ContainsKey(key))
			{
				fileCache.Add(key, name);
			}
		}

		/// <summary>
		/// Determines whether the specified file name contains the file name.
		/// </summary>
		/// <param name="fileName">Name of the file.</param>
		/// <returns><c>true</c> if the specified file name contains file; otherwise, <c>false</c>.</returns>
		public static bool ContainsDataForFile(string fileName)
		{
			// The current prefixes are part of the key, so a file cached under other prefixes is
			// not found.
			return FileCaches.Contains(fileName + ActualPrefixes);
		}

		/// <summary>
		/// Determines whether the cache of the actual open file contains the specified name.
		/// </summary>
		/// <param name="name">The name.</param>
		public static bool ContainsName(string name)
		{
			string key = ActualOpenFileName + ActualPrefixes;
			if (FileCaches.Contains(key))
			{
				Hashtable hashtable = FileCaches[key] as Hashtable;
				if (hashtable != null)
				{
					// The names inside one cache use the default Hashtable comparison, so they are
					// case-sensitive.
					return hashtable.ContainsKey(name);
				}
			}
			return false;
		}
	}
}
