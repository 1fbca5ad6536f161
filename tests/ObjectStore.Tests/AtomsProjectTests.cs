/*
 * Saves a cell with one store and opens the file in a second store to check what survives. One
 * test builds a controller and a robot with a node and an origin frame, and links the robot into
 * the controller's active devices. The other test stores a number, an enum and a text as property
 * values. Both tests assert that the opened objects match what was saved.
 */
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
			// Opening yields a cell product named "Product" and a World, neither of which is
			// created here.
			Assert.Equal("Product", openedCell.Products.Single().Name);
			Assert.NotNull(openedCell.World);
			var openedController = openedCell.DeviceControllers["KRC1"];
			var openedRobot = (IKinematicMachine)openedCell.PhysicalObjects["Robot"];
			Assert.Equal("8.7", openedController.FirmwareVersion);
			Assert.Equal(new Frame(100, 0, 0, 90, 0, 0), openedRobot.Origin);
			Assert.Equal(new[] { "A1" }, openedRobot.KinematicNodes.Select(n => n.Name));
			// The controller's active device must be the very robot object found in the cell, not
			// a second object.
			Assert.Same(openedRobot, openedController.ActiveDevices.Single());
			// A solution that has just been opened counts as unchanged.
			Assert.False(opened.Solution.IsDirty);
		}

		/// <summary>
		/// A property's value (a field declared as object) opens with the type it was saved with: a number as a number,
		/// an enum as that enum, text as text.
		/// </summary>
		[Fact]
		public void PropertyValuesOpenWithTheirType()
		{
			var fileName = Path.Combine(this.folder, "Cell.wvs");
			var store = new Store();
			store.Solution.New(fileName);
			var cell = (ICell)store.DomainObjectManager.AddNew(typeof(ICell), "Cell");
			var robot = store.CreateDomainObject<IKinematicMachine>("Robot");
			cell.PhysicalObjects.Add(robot);
			// CreateProperty is reached through the PropertiesNode class, not through the
			// interface.
			var root = (PropertiesNode)robot.PropertiesRoot;
			root.CreateProperty("Bound", -160.0);
			root.CreateProperty("Day", DayOfWeek.Friday);
			// "8.6" reads like a number but must come back as the same text.
			root.CreateProperty("Text", "8.6");
			store.Solution.Save();

			var opened = new Store();
			opened.Solution.Open(fileName);
			var properties = opened.DomainObjectManager.GetDomainObject<ICell>().PhysicalObjects["Robot"].PropertiesRoot;
			Assert.Equal(-160.0, properties.Properties["Bound"].Value);
			Assert.Equal(DayOfWeek.Friday, properties.Properties["Day"].Value);
			Assert.Equal("8.6", properties.Properties["Text"].Value);
		}
	}
}
