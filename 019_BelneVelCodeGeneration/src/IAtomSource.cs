using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.Product;

namespace BelneVel.CodeGeneration
{
	/// <summary>
	/// Translates SYRITIA objects into atoms.
	/// </summary>
	[CLSCompliant(false)]
	public interface IAtomSource
	{
		/// <summary>
		/// Gets a cell atom for the specified device controller.
		/// </summary>
		/// <param name="device">The device controller..</param>
		/// <returns>The cell, or <c>null</c> if the device controller is not part of any cell.</returns>
		[CanBeNull]
		[Pure]
		ICell GetCellFor([NotNull] IDeviceController device);

		/// <summary>
		/// Gets all machine atoms.
		/// </summary>
		/// <returns>The list of machines.</returns>
		[NotNull]
		[ItemNotNull]
		[Pure]
		IEnumerable<IDeviceController> GetMachines();

		/// <summary>
		/// Gets the jobs for a specific machine.
		/// </summary>
		/// <param name="machine">The machine.</param>
		/// <returns>The jobs.</returns>
		[NotNull]
		[ItemNotNull]
		[Pure]
		IList<IJob> GetJobsFor([NotNull] IDeviceController machine);

		/// <summary>
		/// Gets all devices that were not recognized during import.
		/// </summary>
		/// <returns>The list of unrecognized devices.</returns>
		[NotNull]
		[ItemNotNull]
		[Pure]
		IEnumerable<IDeviceController> GetUnrecognizedDevices();

		/// <summary>
		/// Gets the products for a machine. The list and its items are never null, and the call is
		/// marked pure, so it changes no state.
		/// </summary>
		[NotNull]
		[ItemNotNull]
		[Pure]
		IList<IProduct> GetProductsFor([NotNull] IDeviceController machine);

		/// <summary>
		/// Gets the profile for the specified controller.
		/// </summary>
		/// <param name="controller">The controller.</param>
		/// <returns>The transformation profile or null</returns>
        [CanBeNull]
        [CLSCompliant(false)]
        ITransformationProfile GetProfileFor([NotNull] IDeviceController controller);
	}
}
