/*
 * Produces TimeSync.xml for every controller, replacing the file model's master element: only the
 * network's time master gets isActive true, and all others get false. IsTimeMaster comes from
 * ControllerModelBuilder.Fill, so the model must be filled first.
 */
using System.Collections;
using BelneVel.RoboTeam.CodeGeneration.ControllerModel;
using BelneVel.RoboTeam.FileModel;

namespace BelneVel.RoboTeam.CodeGeneration.Actions
{
    /// <summary>
    /// Writes TimeSync.xml: the time master of the robots network gets the master role.
    /// </summary>
    public class TimeSyncMasterActivationAction : CompleteFileGenerator, ICodeGenerationAction
    {
        private readonly TimeSync fileModel;

        public TimeSyncMasterActivationAction(TimeSync fileModel, Queue buildResults)
            : base(buildResults, "Config:\\User\\Common\\TimeSync.xml")
        {
            this.fileModel = fileModel;
        }

        public void Execute(Controller controller)
        {
            fileModel.Master = new TimeSyncMaster { isActive = controller.NetworkConfiguration.IsTimeMaster };
            AddToBuildResults(fileModel);
        }
    }
}
