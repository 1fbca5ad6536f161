/*
 * Exposes the FileName and isActive attributes of one AdditionalCtrlFile element read-only,
 * reading the element on every access.
 */
using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.CtrlAdditionalFunctionsFile
{
	internal class AdditionalCtrlFile
	{
		private readonly XElement element;

		public AdditionalCtrlFile(XElement element)
		{
			this.element = element;
		}

		public string FileName => element.GetAttributeValue("FileName", null);
		public bool IsActive => element.GetAttributeValue<bool>("isActive");
	}
}
