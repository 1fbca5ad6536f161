/*
 * Lists the AdditionalCtrlFile children of an AdditionalCtrlFiles element as wrapper objects,
 * built once on the first read.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Landalia.MachineConfig.Files.CtrlAdditionalFunctionsFile
{
	internal class AdditionalCtrlFiles
	{
		private readonly XElement element;
		private IList<AdditionalCtrlFile> additionalCtrlFiles;

		public AdditionalCtrlFiles(XElement element)
		{
			this.element = element;
		}

		public AdditionalCtrlFiles()
		{
			element = new XElement("AdditionalCtrlFiles");
		}

		public IList<AdditionalCtrlFile> AdditionalCtrlFile
		{
			get
			{
				if (additionalCtrlFiles == null)
				{
					// The list is a snapshot: items added to it create no XML, and XML children
					// added later do not appear.
					additionalCtrlFiles = element.Elements("AdditionalCtrlFile")
						.Select(x => new AdditionalCtrlFile(x))
						.ToList();
				}

				return additionalCtrlFiles;
			}
		}
	}
}
