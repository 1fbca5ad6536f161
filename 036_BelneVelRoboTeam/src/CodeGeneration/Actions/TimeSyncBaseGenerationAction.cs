using System.Collections;
using System.Xml;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.RoboTeam.CodeGeneration.ControllerModel;

namespace BelneVel.RoboTeam.CodeGeneration.Actions
{
    /// <summary>
    /// Gives a network member the base configuration of the time synchronisation from the default files of
    /// its controller type and version; controllers whose default files hold none get no file.
    /// </summary>
    public class TimeSyncBaseGenerationAction : CompleteFileGenerator, ICodeGenerationAction
    {
        private const string TimeSyncBasePath = "Config:\\User\\Common\\TimeSyncBase.xml";
        private readonly IDefaultFileProvider defaultFileProvider;

        public TimeSyncBaseGenerationAction(IDefaultFileProvider defaultFileProvider, Queue buildResults)
            : base(buildResults, TimeSyncBasePath)
        {
            this.defaultFileProvider = defaultFileProvider;
        }

        public void Execute(Controller controller)
        {
            if (!controller.NetworkConfiguration.IsNetworkMember || defaultFileProvider == null)
            {
                return;
            }

            var device = controller.DeviceController;
            using (var stream = defaultFileProvider.GetDefaultFile(TimeSyncBasePath, device.ControllerType, device.FirmwareVersion))
            {
                if (stream == null)
                {
                    return;
                }

                var document = new XmlDocument();
                document.Load(stream);
                AddToBuildResults(document.DocumentElement);
            }
        }
    }
}
