using Landalia.MachineConfig.Io;

namespace Landalia.MachineConfig.Files.MMAxisAdapter
{
	using System.Linq;

	/// <summary>
	/// Handling of the legacy machine adapter definition xml file
	/// </summary>
	public class MMAxisAdapterFile : XmlMadaFile
    {
        private MMAxisAdapterAxesElement axesAdapted;

		/// <summary>
		/// Initializes a new instance of the <see cref="MMAxisAdapterFile"/> class.
		/// </summary>
		/// <param name="fileInfo">The file information.</param>
		public MMAxisAdapterFile(IFileInfo fileInfo) : base(fileInfo)
		{
		}

		/// <summary>
		/// Gets the axes definition element
		/// </summary>
		/// <value>
		/// The axes adaptation definition.
		/// </value>
		public MMAxisAdapterAxesElement Axes
		{
			get
			{
				// When there is no Axes element the field stays null, so the search runs again on
				// every read and Axes returns null. Only the first Axes element is used.
				if (this.axesAdapted == null)
				{
					var axesElement = this.Document.Descendants("Axes").FirstOrDefault();
					if (axesElement != null)
					{
						this.axesAdapted = new MMAxisAdapterAxesElement(axesElement);
					}
				}

				return this.axesAdapted;
			}
		}

		/// <summary>
		/// Finds the drive for an specific axis
		/// </summary>
		/// <param name="axisIndex">Index of the axis 0 based (e.g. A1 = 0)</param>
		/// <returns><c>null</c> if no drive was found, else the configured drive of the axis</returns>
		public ISlaveParent FindDrive(int axisIndex)
		{
			// Requires the document to contain an Axes element. axisIndex is matched against the
			// axis IDs first, then against slave IDs under every axis.
			var axis = this.Axes.Axis.FirstOrDefault(x => x.ID.Equals(axisIndex));

			if (axis == null)
			{
				foreach (var axisElement in this.Axes.Axis)
				{
					ISlaveParent slave = axisElement.FindSlave(axisIndex);
					if (slave != null)
					{
						return slave;
					}
				}
			}

			return axis;
		}
	}
}
