/*
 * Checks how the motion driver ini generators rewrite a controller's ini text for firmware 9.0. A
 * controller on 9.0.0 is built in a fresh store. The file provider is mocked to report that any
 * file exists on that controller and to return one fixed text for it. The file model is mocked to
 * capture the file that the generator adds. Each test compares the captured file's text with what
 * must remain once the model controller lines are dropped.
 */
using System;
using System.IO;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.MadaConfiguration.FileGenerators;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Parameters;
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
            var controller = this.AddControllerOnFirmware90();
            // The first line is the model-controller entry, and the two lines after it are
            // expected back unchanged, line breaks included.
            var files = ControllerFile(controller, "MDL_CTL_DATA,MdlCtlDataDrv.o\r\n[DRIVER]\r\nDrv=MotionDrv.o\r\n");
            var model = new Mock<IMadaFileModel>();
            MadaFile added = null;
            // The callback keeps the file passed to AddFile, so its type and its text can both be
            // checked afterwards.
            model.Setup(m => m.AddFile(It.IsAny<MadaFile>())).Callback<MadaFile>(f => added = f);
            var generator = new MotiondrvIniCommonFileGenerator(Mock.Of<IMadaFileGeneratorFactory>(), model.Object, Mock.Of<IParametersFactory>(), Mock.Of<IEnvironmentContext>(), files.Object)
            {
                DeviceController = controller
            };

            generator.GenerateMadaFile();

            Assert.Equal("[DRIVER]\r\nDrv=MotionDrv.o\r\n", Assert.IsType<UntouchedMadaFile>(added).StringContent);
        }

        /// <summary>
        /// The motiondrv.ini of a 9.0 controller set to the model controller: the commented model controller line and
        /// the feedforward section header are taken out, and the lines after them, even one that starts with a comment
        /// mark, stay in the generated file.
        /// </summary>
        [Fact]
        public void ModelControllerOnFirmware90RemovesTheModelLineAndKeepsTheRestOfTheFile()
        {
            var controller = this.AddControllerOnFirmware90();
            // DefaultValue.Mock makes each interface-typed property of the parameters mock return
            // a mock of its own, which is what lets Mock.Get set up ControlParameter to report
            // MODEL.
            var robotParameters = new Mock<IKinematicMachineParametersKrc> { DefaultValue = DefaultValue.Mock };
            Mock.Get(robotParameters.Object.ControlParameter).Setup(p => p.Value).Returns(ControlParameterEnumKrc.MODEL);
            var parametersFactory = new Mock<IParametersFactory>();
            parametersFactory.Setup(f => f.GetParameters<IKinematicMachineParametersKrc>(It.IsAny<INamedDomainObject>(), It.IsAny<IEnvironmentContext>())).Returns(robotParameters.Object);
            // The input holds the feedforward header, the commented ;MDL_CTL_DATA line and a
            // ;Model controller data comment; the expected text loses the first two and keeps the
            // comment line and everything else in order.
            var files = ControllerFile(controller,
                "[FEEDFORWARD_DRIVER]\r\nFF_DRV,FfDrv.o\r\n[MODEL_DRIVER]\r\n;MDL_CTL_DATA,MdlCtlDataDrv.o\r\n;Model controller data\r\n[BASE_DRIVER]\r\nBASE,BaseDrv.o\r\n");
            MadaFile added = null;
            var model = new Mock<IMadaFileModel>();
            model.Setup(m => m.AddFile(It.IsAny<MadaFile>())).Callback<MadaFile>(f => added = f);

            new MotiondrvIniFileGenerator(Mock.Of<IMadaFileGeneratorFactory>(), model.Object, parametersFactory.Object, Mock.Of<IEnvironmentContext>(), files.Object)
            {
                DeviceController = controller
            }.GenerateMadaFile();

            Assert.Equal(
                "FF_DRV,FfDrv.o\r\n[MODEL_DRIVER]\r\n;Model controller data\r\n[BASE_DRIVER]\r\nBASE,BaseDrv.o\r\n",
                Assert.IsType<UntouchedMadaFile>(added).StringContent);
        }

        /// <summary>
        /// Builds a controller on firmware 9.0.0 inside a cell of a new solution in this instance's
        /// folder, the state both tests start from.
        /// </summary>
        private IDeviceController AddControllerOnFirmware90()
        {
            System.Reflection.Assembly.Load("BelneVel.AtomsImpl");
            var store = new Store();
            store.Solution.New(Path.Combine(this.folder, "Cell.wvs"));
            var cell = (ICell)store.DomainObjectManager.AddNew(typeof(ICell), "Cell");
            var controller = store.CreateDomainObject<IDeviceController>("KRC1");
            controller.DisplayName = "KRC1";
            controller.FirmwareVersion = "9.0.0";
            cell.DeviceControllers.Add(controller);
            return controller;
        }

        private static Mock<IExternalFileProvider> ControllerFile(IDeviceController controller, string content)
        {
            var files = new Mock<IExternalFileProvider>();
            // The setups match any file name but only this controller, so whatever ini name the
            // generator asks for, it gets the one given text.
            files.Setup(f => f.FileExists(controller, It.IsAny<string>())).Returns(true);
            files.Setup(f => f.GetFileContent(controller, It.IsAny<string>())).Returns(content);
            return files;
        }
    }
}
