/*
 * Fills the $COOP_KRC array of $custom.dat from the controller model, addressing entries from 1 up
 * to the array length. Team controllers appear in TeamControllers order, so entry n+1 belongs to
 * the n-th team controller added earlier. A missing $COOP_KRC leaves the file untouched.
 */
using BelneVel.Krl.CodeGeneration.KrlDataTypes;
using BelneVel.RoboTeam.CodeGeneration.ControllerModel;

namespace BelneVel.RoboTeam.CodeGeneration.Actions.CustomDat
{
    /// <summary>
    /// Writes $COOP_KRC of $custom.dat: entry 1 is the local controller, the next entries the team
    /// controllers in team order, each with its name and its network address; the rest is emptied.
    /// </summary>
    public class CoopKrcGenerationAction : ICodeGenerationAction
    {
        private readonly VariableProvider customDat;

        public CoopKrcGenerationAction(VariableProvider customDat)
        {
            this.customDat = customDat;
        }

        public void Execute(Controller controller)
        {
            var coopKrc = customDat.Module.GetVariable<KrlArrayClass<KrlStructClass>>("$COOP_KRC");
            if (coopKrc == null)
            {
                return;
            }
            int index = 1;
            // A controller outside a team writes no entries, so every entry from 1 onward is
            // emptied below.
            if (controller.TeamConfiguration.IsTeamMember)
            {
                Write(coopKrc, index++, controller);
                foreach (var teamController in controller.TeamConfiguration.TeamControllers)
                {
                    // Team controllers beyond the array are dropped; for example, length 3 with
                    // four team controllers writes the local controller at 1 and the first two
                    // team controllers at 2 and 3.
                    if (index > coopKrc.Length)
                    {
                        break;
                    }
                    Write(coopKrc, index++, teamController);
                }
            }
            // Continues from the first unwritten index; for example, with one team controller and
            // length 4, entries 3 and 4 are cleared.
            for (; index <= coopKrc.Length; index++)
            {
                coopKrc[index].SetValue("IP_ADDR", string.Empty);
                coopKrc[index].SetValue("NAME", string.Empty);
            }
        }

        private static void Write(KrlArrayClass<KrlStructClass> coopKrc, int index, Controller controller)
        {
            coopKrc[index].SetValue("IP_ADDR", controller.NetworkConfiguration.NonRealTimeAddress ?? string.Empty);
            coopKrc[index].SetValue("NAME", controller.DeviceDescription.Name ?? string.Empty);
        }
    }
}
