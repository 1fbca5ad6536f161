/*
 * Builds a store with one controller that holds two options, gives the first option a signal
 * region, and asks whether the second option may take a region whose inputs enclose that one. The
 * refusal text must name the first option's display name, so the check compares against the other
 * option's region.
 */
using BelneVel.Atoms.Device;
using BelneVel.Atoms.Extensions;
using BelneVel.AtomsServices.KrlSignalManager;
using Xunit;
using Store = Syritia.Internal.ObjectStore.Model.ObjectStore;

namespace AtomsServices.Tests
{
	public class KrlSignalManagerTests
	{
		/// <summary>A new region whose inputs enclose another option's region overlaps it, though neither of its ends lies inside.</summary>
		[Fact]
		public void ARegionEnclosingAnotherRegionOverlapsIt()
		{
			System.Reflection.Assembly.Load("BelneVel.AtomsImpl");
			var store = new Store();
			store.Solution.New();
			var controller = store.CreateDomainObject<IDeviceController>("KRC1");
			var first = store.CreateDomainObject<IOptionDescription>("First");
			var second = store.CreateDomainObject<IOptionDescription>("Second");
			controller.Options.Add(first);
			controller.Options.Add(second);
			var manager = new KrlSignalManagerComponent();
			manager.AddOrEditRegion(first, false, 10, 4, 100, 4);

			Assert.Equal("The inputs overlap with another region ('" + first.DisplayName + "').", manager.CanAddRegion(second, 5, 20, 200, 4));
		}
	}
}
