/*
 * Formats file details as text lines and turns option descriptions into a sorted list of display
 * strings. GetCommonFileInfo writes the name, the full path and the size, the size through
 * FileSizeConverter, so 2048 bytes reads as "2.0 KB".
 */
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.ExtensionMethods;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace BelneVel.AtomsServices.FileInfoProvider
{
	public static class FileInfoHelper
	{
		public static string GetCommonFileInfo(this System.IO.FileInfo fileInfo)
		{
			StringBuilder stringBuilder = new StringBuilder();

			stringBuilder.AppendLine(string.Format("{0} {1}", Resources.FileName, fileInfo.Name));
			stringBuilder.AppendLine(string.Format("{0} {1}", Resources.FileLocation, fileInfo.FullName));

			FileSizeConverter converter = new FileSizeConverter();
			stringBuilder.AppendLine(string.Format("{0} {1}", Resources.FileSize, converter.Convert(fileInfo.Length, null, null, null)));

			return stringBuilder.ToString();
		}

		public static List<string> BuildOptionsNameAndVersion(IEnumerable<IOptionDescription> options)
		{
			List<string> optionList = new List<string>();

			foreach (IOptionDescription optionDescription in options)
			{
				string optionName = string.Format("{0} (V {1})", optionDescription.DisplayName, optionDescription.MinVersion.NormalizeVersion());

				// Duplicates are judged on the formatted text, so two controllers carrying the
				// same option and minimum version add one entry; the list is then sorted with the
				// default string comparison.
				if (!optionList.Contains(optionName))
				{
					optionList.Add(optionName);
				}
			}

			optionList.Sort();

			return optionList;
		}
	}
}
