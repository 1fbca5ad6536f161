using System;
using System.IO;
using System.Reflection;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices;
using BelneVel.CatalogEditor.ViewModel;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.StandardUI;
using Xunit;

namespace Shell.Tests
{
    public class CatalogEditorTests : IDisposable
    {
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "CatalogEditor" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose()
        {
            Directory.Delete(this.folder, true);
        }

        /// <summary>
        /// The catalog editor (its EditorManager and ElementEditor components are in the shell's configuration; the
        /// element editor window shows a physical object through VMPhysicalObject): on a part the test builds, the
        /// load data fields write mass and mass center into the part's default load data, one value at a time, and
        /// keep the others.
        /// </summary>
        [Fact]
        public void PhysicalObjectEditorWritesTheLoadData()
        {
            ShellConfig.With(this.folder, "CatalogEditorManager", "CatalogElementEditor");
            string config = ShellConfig.With(this.folder, "UIFramework", "ObjectStore");
            StandardUIFramework.GetMainForm();
            using (var framework = new SyritiaComponentFramework(config, Path.Combine(this.folder, "user.config")))
            {
                var atoms = new AtomsServicesComponent();
                framework.Add(atoms, "AtomsServices");
                Assembly.Load("BelneVel.AtomsImpl");
                framework.Init();
                var store = framework.GetService<IObjectStore>();
                store.Solution.New(Path.Combine(this.folder, "Catalog.wvs"));
                var part = (IPhysicalObject)store.DomainObjectManager.AddNew(typeof(IPhysicalObject), "Part");
                var model = new VMPhysicalObject(part, store, atoms);

                model.LoadData.Mass = 12.5;
                model.LoadData.X = 100;
                model.LoadData.JZ = 0.25;

                Assert.Equal(12.5, part.DefaultLoadData.Mass);
                Assert.Equal(100, part.DefaultLoadData.MassCenterPoint.X);
                Assert.Equal(0, part.DefaultLoadData.MassCenterPoint.Y);
                Assert.Equal(0.25, part.DefaultLoadData.Inertia.Z);
                Assert.Equal(12.5, model.LoadData.Mass);
            }
        }
    }
}
