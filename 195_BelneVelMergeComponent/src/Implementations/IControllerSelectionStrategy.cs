/*
 * Chooses the device controller for a given cell; annotations promise neither is null.
 */
using JetBrains.Annotations;

using BelneVel.Atoms;
using BelneVel.Atoms.Device;

namespace BelneVel.MergeComponent.Implementations
{
	public interface IControllerSelectionStrategy
	{
		[NotNull]
		IDeviceController SelectController ([NotNull] ICell cell);
	}
}
