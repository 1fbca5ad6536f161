/*
 * Tests two parts of code generation. The first applies a Remove patch and a Replace patch to an
 * XML document; each patch path matches three elements, and all of them must change. The second
 * starts the component framework from a test configuration and adds the atoms services component.
 * It then creates a cell with a controller, adds a data file copied from a temporary source, and
 * changes the content of its file model. With a post-processor that throws, WriteConfig must throw
 * and the model must still report a change.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.Interfaces.CodeGeneration;
using BelneVel.CodeGeneration.Patching;
using BelneVel.Krl.CodeGeneration;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.StandardUI;
using Xunit;

namespace Shell.Tests
{
    public class CodeGenerationTests : IDisposable
    {
        /// <summary>
        /// The field initializer creates the folder before any test runs, and FullName gives its
        /// absolute path.
        /// </summary>
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "CodeGeneration" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose()
        {
            Directory.Delete(this.folder, true);
        }

        /// <summary>
        /// A Remove patch and a Replace patch whose paths match several elements change every one of them.
        /// </summary>
        [Fact]
        public void PatchesChangeEveryMatchedElement()
        {
            var document = XDocument.Parse("<Root><Old/><Old/><Old/><Gone/><Gone/><Gone/></Root>");

            // Patch returns a bool, and the test requires it to be true when both patches apply.
            Assert.True(XPatch.Patch(document, new[]
            {
                new Patch { Path = "//Gone", Type = PatchType.Remove },
                new Patch { Path = "//Old", Type = PatchType.Replace, Value = new XElement("New") },
            }));

            Assert.Empty(document.Root.Elements("Gone"));
            Assert.Empty(document.Root.Elements("Old"));
            Assert.Equal(3, document.Root.Elements("New").Count());
        }

        /// <summary>
        /// A KRL file model of a controller's file whose write fails (here in its post-processing) reports the
        /// failure and stays changed, so the change is not taken for saved.
        /// </summary>
        [Fact]
        public void FailedWriteOfAKrlFileKeepsItsChange()
        {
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
                var controller = store.CreateDomainObject<IDeviceController>("KRC1");
                controller.DisplayName = "KRC1";
                cell.DeviceControllers.Add(controller);
                // The controller path uses a "KRC:" prefix; the archive path passed to the command
                // below is the same path with the colon removed.
                const string path = @"KRC:\STEU\Mada\$option.dat";
                string source = Path.Combine(this.folder, "option.dat");
                File.WriteAllText(source, "DEFDAT $OPTION PUBLIC\r\nBOOL $PROGCOOP=FALSE\r\nENDDAT\r\n");
                CommandProvider.GetInstance(store).GetCommand<IAddExternalFileCommand>().Execute(controller, new ExternalFileManifest("File", "Copy", path, null, null, null), source, path.Replace("KRC:", "KRC"));

                var files = (IFileModelWrapperProvider)atoms.GetService(typeof(IFileModelWrapperProvider));
                var model = (KrlModuleModelWrapper)files.GetFileModel<KrlModuleModelWrapper>(controller, path, true);
                // TRUE instead of FALSE makes the model's content differ from the copied file, so
                // the model counts as changed before the write.
                model.InitByString("DEFDAT $OPTION PUBLIC\r\nBOOL $PROGCOOP=TRUE\r\nENDDAT\r\n");
                model.AddPostProcessor(new FailingPostProcessor());

                // WriteConfig is called through the IFileModelWrapper interface; the IOException
                // from the post-processor must reach the caller.
                Assert.Throws<IOException>(() => ((IFileModelWrapper)model).WriteConfig());
                Assert.True(model.HasChanged);
            }
        }

        /// <summary>
        /// Ignores added steps, and its Process always throws IOException, so every write through
        /// it fails in post-processing.
        /// </summary>
        private class FailingPostProcessor : IPostProcessor
        {
            public void AddPostProcessorStep(IPostProcessorStep postProcessorStep)
            {
            }

            public string Process(string input)
            {
                throw new IOException("The disk is full.");
            }
        }
    }
}
