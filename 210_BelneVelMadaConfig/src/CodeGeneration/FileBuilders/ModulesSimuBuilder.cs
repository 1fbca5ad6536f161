/*
 * Produces the simulation module list file. The whole XML is built as fixed text, and only the
 * Simu module's isActive flag changes: it is true when any drive channel group is marked as
 * simulated. The text is written to a temporary file, and a build result tells the export step to
 * copy it to the target path. No pre-build work or plausibility check is done.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BelneVel.CodeGeneration;
using BelneVel.Atoms.Device;
using BelneVel.MadaConfig.CodeGeneration.ExternalAxisModel;
using BelneVel.MadaConfig.CodeGeneration.Factories;
using BelneVel.MadaConfig.CodeGeneration.Interfaces;

namespace BelneVel.MadaConfig.CodeGeneration.FileBuilders
{
    public class ModulesSimuBuilder : XmlFileBuilder
    {
        private readonly IEnumerable<DriveChannel> axisGroups;

        public ModulesSimuBuilder(IDeviceController deviceController, IExternalFileProvider externalFileProvider,
            IServiceProvider serviceProvider, IEnumerable<DriveChannel> axisGroups) :
            base(deviceController, externalFileProvider, serviceProvider)
        {
            this.axisGroups = axisGroups;
            // The base file path provider is replaced with the simulation axes provider before
            // TargetFile is resolved, so the target comes from that provider.
            FilePathProvider = FilePathProviderFactory.GetFilePathProvider(FilePathProviderTypes.SimuAxes);
            TargetFile = FilePathProvider.GetPath(ConfigFiles.ModulesSimu);
        }

        public override void Build(IPlatformModel model)
        {
            var content = new StringBuilder();
            content.AppendLine("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
            content.AppendLine("<!-- edited with XMLSpy v2008 sp1 (http://www.altova.com) by Sam Sample (Sample Robotics) -->");
            content.AppendLine("<!-- Path: \"C:/KRC/Roboter/Config/USER/Common/-->");
            content.AppendLine("<ModuleList xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xsi:noNamespaceSchemaLocation=\"/ROBOTER/Config/System/Common/Schemes/Modules.xsd\">");
            content.AppendLine("   <Version Label=\"\">");
            content.AppendLine("      <Info Version=\"KRCV8.0\"/>");
            content.AppendLine("      <Schema Version=\"1\"/>");
            content.AppendLine("   </Version>");
            content.AppendLine("   <SystemCycle CycleTime=\"0\"/>");
            // Both lines are the same except for isActive.
            content.AppendLine(HasSimulatedAxis()
                ? "   <Module isActive=\"true\" Name=\"Simu.o\" DisplayName=\"Simu\" Config=\"SimuKrc.xml\" Prio=\"135\" Stacksize=\"131072\" Affinity=\"0\"/>"
                : "   <Module isActive=\"false\" Name=\"Simu.o\" DisplayName=\"Simu\" Config=\"SimuKrc.xml\" Prio=\"135\" Stacksize=\"131072\" Affinity=\"0\"/>");
            content.AppendLine("</ModuleList>");

            // GetTempFileName creates an empty file with a unique name. The using block closes the
            // writer, which flushes the content before the path goes into the build result.
            var fileName = System.IO.Path.GetTempFileName();
            using (var writer = new System.IO.StreamWriter(fileName))
            {
                writer.Write(content.ToString());
            }

            // The temp path is the source, and the manifest's ActionParameter carries the final
            // target path for the copy after export.
            model.AddBuildResults(new List<IBuildResult>{
                new BuildResult(true, fileName, new ExternalFileManifest {
                    AdditionType = ExternalFileAdditionType.CopyAfterExport,
                    ActionParameter = TargetFile,
                    ElementType = "Config" } )
            });
        }

        private bool HasSimulatedAxis()
        {
            // An empty group list gives false, so the module is written as inactive.
            return axisGroups.Any(axisGroup => axisGroup.Simulation);
        }

        public override void DoPreBuildActions(IPlatformModel model)
        {
        }

        public override IPlausibilityCheckResult CheckPlausibility()
        {
            // Always returns an empty result, so this builder never reports plausibility errors.
            return new PlausibilityCheck.PlausibilityCheckResult();
        }
    }
}
