using System.Collections.Generic;

namespace Landalia.MachineConfig.Files.MachineInformation
{
	/// <summary>
	/// Holds one Kinematic entry. Components stays null when the entry has no AdditionalComponents
	/// element.
	/// </summary>
	public class KinematicInformation
	{
		public List<string> Components { get; set; }

		public string Identifier { get; set; }

		public string RDC { get; set; }
	}
}
