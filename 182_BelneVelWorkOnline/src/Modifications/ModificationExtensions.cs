/*
 * Extension methods on DirectoryModification that work on its direct Children. One turns their
 * kinds and current names into an order-independent checksum string. The other writes one
 * ModificationType onto them, optionally descending into nested directories.
 */
namespace BelneVel.WorkOnline.Modifications
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.IO;
	using System.Linq;
	using System.Text;

	using BelneVel.WorkOnline.Contracts;

	internal static class ModificationExtensions
	{ 
		internal static string GetChildrenNameChecksum(this DirectoryModification modification)
		{
			var childrenNames = new List<string>(modification.Children.Count);

			foreach (var child in modification.Children)
			{
				// Any child that is not a DirectoryModification is labelled a file, so a folder
				// and a file with the same name give different entries.
				string childAttribute = "File";
				if (child is DirectoryModification)
				{
					childAttribute = "Dir";
				}

				childrenNames.Add(childAttribute + ":" + child.CurrentName);
			}

			// Sorting removes child order from the result: a folder "a" and a file "b.txt" always
			// join to "Dir:a;File:b.txt;" before hashing.
			childrenNames.Sort();

			var builder = new StringBuilder();

			foreach (var childName in childrenNames)
			{
				builder.Append(childName);
				builder.Append(';');
			}

			var checksum = builder.ToString().GetHashCode();

			return checksum.ToString(CultureInfo.InvariantCulture);
		}

		internal static void SetChildrenState(this DirectoryModification modification, ModificationType type, bool recursive)
		{
			if (modification.Children.Count == 0)
			{
				return;
			}

			foreach (var child in modification.Children)
			{
				child.Type = type;

				if (recursive)
				{
					var childDirectory = child as DirectoryModification;
					if (childDirectory != null)
					{
						childDirectory.SetChildrenState(type, true);
					}
				}
			}
		}
	}
}
