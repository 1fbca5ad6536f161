using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace BelneVel.Contracts.DeviceInfoService
{
	/// <summary>
	///     DataContract class for Serialization of folder structure
	/// </summary>
	[Serializable, DataContract(Name = "Directory", Namespace = "BelneVel.Contracts")]
	public class DirTreeNode
	{
		/// <summary>
		///     CTOR
		/// </summary>
		public DirTreeNode()
		{
			SubDirectories = new List<DirTreeNode>();
		}

		/// <summary>
		///     CTOR
		/// </summary>
		/// <param name="path">Path</param>
		public DirTreeNode(string path)
		{
			Path = path;
			SubDirectories = new List<DirTreeNode>();
		}

		/// <summary>
		///     CTOR, uses copy
		/// </summary>
		/// <param name="source">DirTreeNode to copy from</param>
		public DirTreeNode([JetBrains.Annotations.NotNull] DirTreeNode source)
		{
			if (source == null)
			{
				throw new ArgumentNullException(nameof(source));
			}

			Path = source.Path;
			CanBeUninstalled = source.CanBeUninstalled;
			// Deep copy: each child node is copied recursively, and a null child list becomes an
			// empty one.
			SubDirectories = source.SubDirectories != null
					? (from n in source.SubDirectories select new DirTreeNode(n)).ToList() : new List<DirTreeNode>();
		}

		/// <summary>
		///     Path of folder (inside project).
		/// </summary>
		[DataMember(Name = "Path", IsRequired = true, Order = 2)]
		public string Path
		{
			get;
			set;
		}

		/// <summary>
		///     Flag, if folder can be deleted by user.
		/// </summary>
		[DataMember(Name = "CanBeUninstalled", EmitDefaultValue = false, IsRequired = false, Order = 1)]
		public bool CanBeUninstalled
		{
			get;
			set;
		}

		/// <summary>
		///     Name of the folder, i.e. the last segment of the path.
		/// </summary>
		public string Name
		{
			// Throws if Path is null. Example: " C:\proj\sub\ " gives "sub", and "sub" with no
			// separator gives "sub" because LastIndexOfAny returns -1.
			get
			{
				char[] pathSeperations = { '\\', '/' };
				var pathTrimmed = this.Path.Trim().TrimEnd(pathSeperations);
				return pathTrimmed.Substring(pathTrimmed.LastIndexOfAny(pathSeperations) + 1);
			}
		}
		/// <summary>
		///     Subdirectories
		/// </summary>
		[DataMember(Order = 3)]
		public List<DirTreeNode> SubDirectories
		{
			get;
			set;
		}
	}
}
