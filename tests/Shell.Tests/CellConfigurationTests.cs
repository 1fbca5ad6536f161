using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.CellConfiguration.Commands;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.StandardUI;
using Xunit;

namespace Shell.Tests
{
    public class CellConfigurationTests : IDisposable
    {
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "CellConfiguration" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose()
        {
            Directory.Delete(this.folder, true);
        }

        /// <summary>
        /// The cell configuration's "create RoboTeam from controllers" command (one of the commands the
        /// CellConfiguration component of the shell's configuration installs; the component itself holds its WPF
        /// diagram view, which Mono cannot load, DESIGN.md): the controllers selected in the diagram, in any order,
        /// become one new RoboTeam in the order of the cell; while one of them is out of date the command is off.
        /// </summary>
        [Fact]
        public void SelectedControllersBecomeOneRoboTeamInCellOrder()
        {
            ShellConfig.With(this.folder, "CellConfiguration");
            string config = ShellConfig.With(this.folder, "UIFramework", "ObjectStore");
            StandardUIFramework.GetMainForm();
            using (var framework = new SyritiaComponentFramework(config, Path.Combine(this.folder, "user.config")))
            {
                var atoms = new AtomsServicesComponent();
                framework.Add(atoms, "AtomsServices");
                Assembly.Load("BelneVel.AtomsImpl");
                framework.Init();
                var store = framework.GetService<IObjectStore>();
                store.Solution.New(Path.Combine(this.folder, "Cell.wvs"));
                var cell = (ICell)store.DomainObjectManager.AddNew(typeof(ICell), "Cell");
                cell.RobotNetworks.AddNew();
                var first = AddController(store, cell, "KRC1");
                var second = AddController(store, cell, "KRC2");
                var command = new CreateRoboTeamFromControllersCommand(atoms, CommandProvider.GetInstance(store));

                second.IsOutOfDate = true;
                Assert.Equal(CommandStates.None, command.GetCommandState(null, new List<IDeviceController> { second, first }));
                second.IsOutOfDate = false;
                command.Execute(null, new List<IDeviceController> { second, first });

                var team = cell.RobotNetworks.SelectMany(n => n.RoboTeams).Single();
                Assert.Equal(new[] { "KRC1", "KRC2" }, team.Controllers.Select(c => c.DisplayName).ToArray());
            }
        }

        private static IDeviceController AddController(IObjectStore store, ICell cell, string name)
        {
            var controller = store.CreateDomainObject<IDeviceController>(name);
            controller.DisplayName = name;
            controller.ControllerType = "KRC4";
            controller.FirmwareVersion = "8.2.0";
            cell.DeviceControllers.Add(controller);
            return controller;
        }
    }
}
