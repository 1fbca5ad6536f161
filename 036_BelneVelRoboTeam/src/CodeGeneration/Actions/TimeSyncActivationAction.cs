/*
 * Produces the Modules_TimeSync.xml module list for every controller, with the time sync module
 * switched on only for network members. The file model's module array is replaced by this single
 * entry. The model is then handed to the build results together with the target path given to the
 * base class.
 */
using System.Collections;
using BelneVel.RoboTeam.CodeGeneration.ControllerModel;
using BelneVel.RoboTeam.FileModel;

namespace BelneVel.RoboTeam.CodeGeneration.Actions
{
    /// <summary>
    /// Writes the module list that loads the time synchronisation driver; it is active for network members.
    /// </summary>
    public class TimeSyncActivationAction : CompleteFileGenerator, ICodeGenerationAction
    {
        private readonly ModuleList fileModel;

        public TimeSyncActivationAction(ModuleList fileModel, Queue buildResults)
            : base(buildResults, "Config:\\User\\Common\\Modules_TimeSync.xml")
        {
            this.fileModel = fileModel;
        }

        public void Execute(Controller controller)
        {
            fileModel.Module = new[]
            {
                new ModulesModule
                {
                    // bool.ToString yields "True" or "False", and ToLower turns that into the
                    // "true" or "false" written to the file.
                    isActive = controller.NetworkConfiguration.IsNetworkMember.ToString(System.Globalization.CultureInfo.InvariantCulture).ToLower(),
                    Name = "TimeSync.o",
                    Config = "TimeSync.xml",
                    DisplayName = "TimeSync",
                    Prio = "185",
                    Stacksize = "65536",
                    Affinity = "0",
                }
            };
            AddToBuildResults(fileModel);
        }
    }
}
