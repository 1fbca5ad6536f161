using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.WorkVisualCommonUI.PropertyGrid;
using BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper;
using Syritia.Components;
using Syritia.ObjectStore;
using Xunit;

namespace Shell.Tests
{
    public class PropertyGridWrapperTests : IDisposable
    {
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "PropertyGridWrapper" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose()
        {
            WVPropertyGridStatics.Changes = false;
            Directory.Delete(this.folder, true);
        }

        /// <summary>
        /// The catalog editor's drive wrapper, read as the property grid reads it: the CatalogName row of a drive
        /// taken from the catalog "Drives" shows that name.
        /// </summary>
        [Fact]
        public void CatalogEditorDriveShowsTheNameOfItsCatalog()
        {
            this.WithStore(store =>
            {
                var drive = store.CreateDomainObject<IDrive>("Drive1");
                drive.SetProperty(DomainObjectExtensions.OriginalCatalogPathName, "/Drives/Motors/Drive1");
                var wrapper = new BelneVel.WorkVisualCommonUI.PropertyGrid.CatalogEditorWrappers.DriveWrapper(drive);

                Assert.Equal("Drives", TypeDescriptor.GetProperties(wrapper)["CatalogName"].GetValue(wrapper));
            });
        }

        /// <summary>
        /// The property grid reading the Type row of a calibration line leaves the grid's change flag down, so the
        /// next store change still refreshes the shown values.
        /// </summary>
        [Fact]
        public void ReadingTheTypeOfACalibrationLineChangesNothing()
        {
            this.WithStore(store =>
            {
                var primitive = store.CreateDomainObject<IVirtualCalibrationPrimitive>("Line1");
                primitive.Type = CalibrationPrimitiveType.Line;
                var wrapper = new BaseMeasurementPointWrapper(primitive);
                WVPropertyGridStatics.Changes = false;

                Assert.Equal(CalibrationPrimitiveType.Line, TypeDescriptor.GetProperties(wrapper)["Type"].GetValue(wrapper));
                Assert.False(WVPropertyGridStatics.Changes);
            });
        }

        /// <summary>
        /// Reading the visual representation of a wrapped part leaves the grid's change flag down.
        /// </summary>
        [Fact]
        public void ReadingTheVisualRepresentationOfAPartChangesNothing()
        {
            this.WithStore(store =>
            {
                var part = store.CreateDomainObject<IPhysicalObject>("Part");
                part.VisualRepresentation = "Part.stl";
                var wrapper = new PhysicalObjectWrapper<IPhysicalObject>(part);
                WVPropertyGridStatics.Changes = false;

                Assert.Equal("Part.stl", wrapper.VisualRepresentation);
                Assert.False(WVPropertyGridStatics.Changes);
            });
        }

        private void WithStore(Action<IObjectStore> test)
        {
            string config = ShellConfig.With(this.folder, "ObjectStore");
            using (var framework = new SyritiaComponentFramework(config, Path.Combine(this.folder, "user.config")))
            {
                framework.Add(new AtomsServicesComponent(), "AtomsServices");
                Assembly.Load("BelneVel.AtomsImpl");
                framework.Init();
                var store = framework.GetService<IObjectStore>();
                store.Solution.New(Path.Combine(this.folder, "Cell.wvs"));
                test(store);
            }
        }
    }
}
