/*
 * Takes the AdditionalCtrlFiles child of the loaded document's root and gives it to a wrapper
 * created on first access and kept afterward.
 */
using System.Xml.Linq;
using Landalia.MachineConfig.Io;

namespace Landalia.MachineConfig.Files.CtrlAdditionalFunctionsFile
{
	internal class NGCtrlAdditionalFunctionsFile : XmlMadaFile
	{
		private AdditionalCtrlFiles additionalCtrlFiles;

		public NGCtrlAdditionalFunctionsFile(IFileInfo fileInfo)
			: base(fileInfo)
		{
		}

		public AdditionalCtrlFiles AdditionalCtrlFiles
		{
			get
			{
				if (additionalCtrlFiles == null)
				{
					// Element.Element gives null when the root has no AdditionalCtrlFiles child,
					// and that null is passed to the wrapper unchanged.
					var elm = Element.Element("AdditionalCtrlFiles");
					additionalCtrlFiles = new AdditionalCtrlFiles(elm);
				}

				return additionalCtrlFiles;
			}
		}

		private XElement Element => Document.Root;
	}
}
