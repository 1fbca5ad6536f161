using System;
using System.IO;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.MadaConfiguration.FileGenerators;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Parsing;
using Moq;
using Xunit;
using Store = Syritia.Internal.ObjectStore.Model.ObjectStore;

namespace MadaConfig.Tests
{
    public class MotionDriverIniTests : IDisposable
    {
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "MotionDriverIni" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose()
        {
            Directory.Delete(this.folder, true);
        }

        /// <summary>
        /// For firmware 9.0 the common motion driver ini taken from the controller's file is generated without the
        /// model-controller entry: when that entry stands on the very first line, that line goes and the lines after
        /// it stay as they are.
        /// </summary>
        [Fact]
        public void ModelControllerEntryOnTheFirstLineIsLeftOutForFirmware9()
        {
            System.Reflection.Assembly.Load("BelneVel.AtomsImpl");
            var store = new Store();
            store.Solution.New(Path.Combine(this.folder, "Cell.wvs"));
            var cell = (ICell)store.DomainObjectManager.AddNew(typeof(ICell), "Cell");
            var controller = store.CreateDomainObject<IDeviceController>("KRC1");
            controller.DisplayName = "KRC1";
            controller.FirmwareVersion = "9.0.0";
            cell.DeviceControllers.Add(controller);
            var files = new Mock<IExternalFileProvider>();
            files.Setup(f => f.FileExists(controller, It.IsAny<string>())).Returns(true);
            files.Setup(f => f.GetFileContent(controller, It.IsAny<string>())).Returns("MDL_CTL_DATA,MdlCtlDataDrv.o\r\n[DRIVER]\r\nDrv=MotionDrv.o\r\n");
            var model = new Mock<IMadaFileModel>();
            MadaFile added = null;
            model.Setup(m => m.AddFile(It.IsAny<MadaFile>())).Callback<MadaFile>(f => added = f);
            var generator = new MotiondrvIniCommonFileGenerator(Mock.Of<IMadaFileGeneratorFactory>(), model.Object, Mock.Of<IParametersFactory>(), Mock.Of<IEnvironmentContext>(), files.Object)
            {
                DeviceController = controller
            };

            generator.GenerateMadaFile();

            Assert.Equal("[DRIVER]\r\nDrv=MotionDrv.o\r\n", Assert.IsType<UntouchedMadaFile>(added).StringContent);
        }
    }
}
