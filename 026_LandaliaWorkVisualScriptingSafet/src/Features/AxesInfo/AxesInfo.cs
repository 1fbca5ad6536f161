/*
 * Builds a fixed table of 24 script-facing axes from the active controller's safety configuration.
 * The constructor has a mediator load the safety control parameter file using a temporary
 * directory. It then opens the safe grid file in that directory with a parameter value service and
 * pairs each axis with a safety drive by list position. Every axis shares that one service for its
 * parameter reads.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.Common.DirectoryResource;
using BelneVel.SafetyConfig.Interfaces;
using BelneVel.SafetyConfig.Parameters;
using BelneVel.SafetyConfig.ParameterService.ParameterValue;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using BelneVel.SafetyConfig.WorkVisualImpl;

namespace Landalia.WorkVisual.Scripting.SafetyConfig.Features.AxesInfo
{
    public class AxesInfo : IAxesInfo
    {
        public AxesInfo(SafetyConfigHandlingComponent component)
        {
            Axes = new List<ScriptingAxis>(24);

            // The mediator may be null; then the parameter file is not loaded, and madaService and
            // the device controller passed on are null.
            var tempDir = new TemporaryDirectoryResource();
            var mediator = component.WorkVisualFactory.CreateMediator(component.ActiveController, tempDir);
            mediator?.LoadSafetyControlParameterFile();

            var paramValueProvider = new ParameterValueService();
            paramValueProvider.Initialize(System.IO.Path.Combine(tempDir.DirectoryPath, SafetyConfigConstants.SafeGridFileName));

            IMadaServices madaService = mediator?.MadaServicesFactory.GetMadaServices(mediator.DeviceController);
            var atomsElementAccess = new AtomsElementAccess(madaService, mediator?.DeviceController);
            IList<ISafetyDrive> drives = atomsElementAccess.GetAllSafetyDrives();

            // Exactly 24 axes are created whatever the drive count: with 6 drives, axes 1–6 get
            // drives 1–6 in list order, and axes 7–24 get null and report IsUsed false.
            for (var i = 1; i <= 24; ++i)
            {
                ISafetyDrive drive = drives.Count >= i ? drives.ElementAt(i - 1) : null;
                Axes.Add(new ScriptingAxis(paramValueProvider, drive, (uint)i));
            }

            // This has to run after all 24 axes exist because it reads axis 24 (index 23). Each
            // axis's regulated default becomes axis 24's reference position as read at this
            // moment.
            Axes.ForEach(a => a.RefPosLin.SetRegValue(Axes[23].RefPosLin));
            Axes.ForEach(a => a.RefPosRot.SetRegValue(Axes[23].RefPosRot));
        }

        public IList<ScriptingAxis> Axes { get; }
    }
}
