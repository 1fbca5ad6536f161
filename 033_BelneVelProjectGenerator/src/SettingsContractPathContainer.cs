/*
 * Five string lists, each tied to a collection data contract whose ItemName sets the element name
 * used for every entry when serialized. The params constructor forwards to the sequence
 * constructor. Passing null there leaves an empty list instead of calling AddRange, which would
 * throw on a null argument.
 */
using JetBrains.Annotations;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BelneVel.ProjectGenerator
{
	[CollectionDataContract(Namespace = "BelneVel.ProjectGenerator", ItemName = "BsiCsvPath")]
	public class BsiCsvPaths : List<string>
	{
		#region Ctor

		public BsiCsvPaths()
		{}

		/// <summary>
		/// The cast selects the sequence overload. For example, new BsiCsvPaths("a.csv", "b.csv")
		/// yields two entries in that order.
		/// </summary>
		public BsiCsvPaths(params string[] paths) 
			: this((IEnumerable<string>)paths)
		{
		}

		public BsiCsvPaths(IEnumerable<string> paths)
		{
			if (paths == null)
			{
				return;
			}
			AddRange(paths);
		}

		#endregion
	}

	[CollectionDataContract(Namespace = "BelneVel.ProjectGenerator", ItemName = "BsiCabinetCsvPath")]
	public class BsiCabinetCsvPaths : List<string>
	{
		#region Ctor

		public BsiCabinetCsvPaths()
		{}

		public BsiCabinetCsvPaths(params string[] paths) 
			: this((IEnumerable<string>)paths)
		{
		}

		public BsiCabinetCsvPaths(IEnumerable<string> paths) 
		{
			if (paths == null)
			{
				return;
			}
			AddRange(paths);
		}

		#endregion
	}

	[CollectionDataContract(Namespace = "BelneVel.ProjectGenerator", ItemName = "AtdCsvPath")]
	public class AtdCsvPaths : List<string>
	{
		#region Ctor

		/// <summary>
		/// Marked for the code-analysis annotations as used implicitly, for example by the
		/// serializer.
		/// </summary>
		[UsedImplicitly]
		public AtdCsvPaths()
		{}

		public AtdCsvPaths(params string[] paths) 
			: this((IEnumerable<string>)paths)
		{
		}

		public AtdCsvPaths(IEnumerable<string> paths)
		{
			if (paths == null)
			{
				return;
			}
			AddRange(paths);
		}

		#endregion
	}

	[CollectionDataContract(Namespace = "BelneVel.ProjectGenerator", ItemName = "BsiKRobCsvPath")]
	public class BsiKRobCsvPaths : List<string>
	{
		#region Ctor

		[UsedImplicitly]
		public BsiKRobCsvPaths()
		{ }

		public BsiKRobCsvPaths(params string[] paths)
			: this((IEnumerable<string>)paths)
		{
		}

		public BsiKRobCsvPaths(IEnumerable<string> paths)
		{
			if (paths == null)
			{
				return;
			}
			AddRange(paths);
		}

		#endregion
	}

	/// <summary>
	/// Its entries serialize as "Path" elements, and GeneratorEnvironment returns them as
	/// AlternativeCatalogPaths.
	/// </summary>
	[CollectionDataContract(Namespace = "BelneVel.ProjectGenerator", ItemName = "Path")]
	public class CatalogPaths : List<string>
	{
		#region Ctor

		public CatalogPaths()
		{}

		public CatalogPaths(params string[] paths) 
			: this((IEnumerable<string>)paths)
		{
		}

		public CatalogPaths(IEnumerable<string> paths)
		{
			if (paths == null)
			{
				return;
			}
			AddRange(paths);
		}

		#endregion
	}
}
