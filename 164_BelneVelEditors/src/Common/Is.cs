using System;
using System.Xml.XPath;

namespace BelneVel.Editors.Common
{
	/// <summary>
	/// Class with static methods.
	/// </summary>
	public class Is
	{
		/// <summary>
		/// Returns true, if the flie extension defines a xml file.
		/// </summary>
		public static bool XmlExtension(string fileExtension)
		{
			// Case is ignored and the leading dot is required, so ".XML" matches but "xml" does
			// not.
			return string.Equals(fileExtension, ".xml", StringComparison.InvariantCultureIgnoreCase);
		}
		
		/// <summary>
		/// Returns true, if the flie extension defines a krl file. (src, dat, or sub)
		/// </summary>
		public static bool KrlExtension(string fileExtension)
		{
			// Case is ignored and the leading dot is required, so ".SRC" matches but "src" does
			// not.
			if (string.Equals(fileExtension, ".src", StringComparison.InvariantCultureIgnoreCase))
				return true;
			if (string.Equals(fileExtension, ".dat", StringComparison.InvariantCultureIgnoreCase))
				return true;
			if (string.Equals(fileExtension, ".sub", StringComparison.InvariantCultureIgnoreCase))
				return true;
			return false;
		}
	}
}
