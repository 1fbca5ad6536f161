using System;
using System.IO;
using System.Linq;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.Extensions;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using Xunit;
using Store = Syritia.Internal.ObjectStore.Model.ObjectStore;

namespace ObjectStore.Tests
{
	public class AtomsProjectTests : IDisposable
	{
		private readonly string folder = Path.Combine(Path.GetTempPath(), "AtomsProjectTests" + Guid.NewGuid().ToString("N"));

		public AtomsProjectTests()
		{
			Directory.CreateDirectory(this.folder);
		}

		public void Dispose()
		{
			Directory.Delete(this.folder, true);
		}

		[Fact]
		public void CellWithControllerAndRobotIsSavedAndOpened()
		{
			var fileName = Path.Combine(this.folder, "Cell.wvs");
			var store = new Store();
			store.Solution.New(fileName);
			var cell = (ICell)store.DomainObjectManager.AddNew(typeof(ICell), "Cell");
			var controller = store.CreateDomainObject<IDeviceController>("KRC1");
			cell.DeviceControllers.Add(controller);
			controller.FirmwareVersion = "8.7";
			var robot = store.CreateDomainObject<IKinematicMachine>("Robot");
			cell.PhysicalObjects.Add(robot);
			robot.KinematicNodes.AddNew("A1");
			robot.Origin = new Frame(100, 0, 0, 90, 0, 0);
			controller.ActiveDevices.Add(robot);
			store.Solution.Save();

			var opened = new Store();
			opened.Solution.Open(fileName);
			var openedCell = opened.DomainObjectManager.GetDomainObject<ICell>();
			Assert.Equal("Product", openedCell.Products.Single().Name);
			Assert.NotNull(openedCell.World);
			var openedController = openedCell.DeviceControllers["KRC1"];
			var openedRobot = (IKinematicMachine)openedCell.PhysicalObjects["Robot"];
			Assert.Equal("8.7", openedController.FirmwareVersion);
			Assert.Equal(new Frame(100, 0, 0, 90, 0, 0), openedRobot.Origin);
			Assert.Equal(new[] { "A1" }, openedRobot.KinematicNodes.Select(n => n.Name));
			Assert.Same(openedRobot, openedController.ActiveDevices.Single());
			Assert.False(opened.Solution.IsDirty);
		}
	}
}
