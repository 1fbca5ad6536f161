using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.FeatureAccess;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.BrisaLio.OptionPackages.FeaturesAccess;
using BelneVel.Contracts.DeviceInfoService;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.StandardUI;
using Syritia.UIFramework;
using Xunit;

namespace Shell.Tests
{
    /// <summary>
    /// BrisaLio's LimitedAccessFeaturesController, as the component makes it when a project opens (its service
    /// provider serving the shell's UI framework and object store): a feature coming into use on the active controller
    /// adds the option its best assignment names, after deleting the options that assignment covers. The add and
    /// delete commands are recorded: AtomsServices' option commands build their option handling context from
    /// TheApplication.OptionPackagesPath (014), which Mono cannot load.
    /// </summary>
    public class LimitedAccessFeaturesTests : IDisposable
    {
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "Features" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose()
        {
            Directory.Delete(this.folder, true);
        }

        /// <summary>
        /// The controller holds SMALL 1.0 (assigned the feature Network). When Devices comes into use, only BIG 2.0 is
        /// assigned both: SMALL, whose features BIG covers, is deleted and BIG is added as a reference (no catalog
        /// holds it). Going out of use, or a feature whose option the controller already holds, adds nothing.
        /// </summary>
        [Fact]
        public void AFeatureComingIntoUseAddsTheOptionOfItsAssignment()
        {
            string config = ShellConfig.With(this.folder, "UIFramework", "ObjectStore");
            StandardUIFramework.GetMainForm();
            using (var framework = new SyritiaComponentFramework(config, Path.Combine(this.folder, "user.config")))
            {
                framework.Init();
                Assembly.Load("BelneVel.AtomsImpl");
                var store = framework.GetService<IObjectStore>();
                var ui = framework.GetService<IUIFramework2>();
                store.Solution.New(Path.Combine(this.folder, "Cell.wvs"));
                var cell = (ICell)store.DomainObjectManager.AddNew(typeof(ICell), "Cell");
                var krc = store.CreateDomainObject<IDeviceController>("KRC1");
                cell.DeviceControllers.Add(krc);
                krc.FirmwareVersion = "8.6.5";
                var small = store.CreateDomainObject<IOptionDescription>();
                small.Identifier = "SMALL";
                small.MinVersion = new Version(1, 0);
                krc.Options.Add(small);
                ui.GetContext("BelneVel.ActiveDeviceController").Value = krc;

                var network = new Feature("Network");
                var devices = new Feature("Devices");
                var assignments = new[]
                {
                    new OptionPackageFeaturesAssignment { OptionData = new OptionData("SMALL", "1.0"), AssignedFeatures = new[] { network } },
                    new OptionPackageFeaturesAssignment { OptionData = new OptionData("BIG", "2.0"), AssignedFeatures = new[] { network, devices } },
                };
                var add = new CallRecorder<IAddOptionCommand>();
                var delete = new CallRecorder<IDeleteOptionCommand>();
                var services = new Services
                {
                    [typeof(IUIFramework2)] = ui,
                    [typeof(IObjectStore)] = store,
                    [typeof(ICommandProvider)] = new Commands { [typeof(IAddOptionCommand)] = add.Instance, [typeof(IDeleteOptionCommand)] = delete.Instance },
                };

                using (new LimitedAccessFeaturesController(services, assignments))
                {
                    network.Use(true);
                    Assert.Empty(add.Calls);

                    devices.Use(true);
                    Assert.Same(small, Assert.Single(delete.Calls).Value[0]);
                    var added = Assert.Single(add.Calls);
                    Assert.Equal(new object[] { krc, "BIG", new Version(2, 0), "BIG" }, added.Value);

                    devices.Use(false);
                    Assert.Single(add.Calls);
                }

                Assert.Empty(devices.Handlers);
                store.Solution.Close();
            }
        }

        /// <summary>A feature of the project whose use the test switches (as the PROFINET features of 185 do).</summary>
        private sealed class Feature : LimitedAccessFeature
        {
            private bool? inUse;

            public Feature(string name)
            {
                this.Name = name;
            }

            public List<EventHandler> Handlers { get; } = new List<EventHandler>();

            public override event EventHandler IsInUseChanged
            {
                add { this.Handlers.Add(value); }
                remove { this.Handlers.Remove(value); }
            }

            public override bool? IsInUse => this.inUse;

            public override string Name { get; }

            public void Use(bool value)
            {
                this.inUse = value;
                this.Handlers.ToList().ForEach(h => h(this, EventArgs.Empty));
            }

            public override void Dispose()
            {
            }

            public override void ResolveDependencies(IServiceProvider serviceProvider)
            {
            }
        }

        private sealed class Services : Dictionary<Type, object>, IServiceProvider
        {
            public object GetService(Type serviceType) => this.TryGetValue(serviceType, out object service) ? service : null;
        }

        private sealed class Commands : Dictionary<Type, object>, ICommandProvider
        {
            public T GetCommand<T>() where T : class, ICommand => (T)this[typeof(T)];

            public T GetCommand<T>(IObjectStore objectStore) where T : class, ICommand => (T)this[typeof(T)];
        }
    }
}
