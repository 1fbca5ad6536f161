/*
 * Command registered as "BelneVel.AddVariable". Its execute body is empty and it does not override
 * the base command state.
 */
using System.ComponentModel.Design;
using Syritia.Components;
using Syritia.UIFramework;
using BelneVel.Debugging.Properties;

namespace BelneVel.Debugging.Commands
{
    public class AddVariableCommand : Command
    {
        public AddVariableCommand()
        {
            OriginalName = "BelneVel.AddVariable";
        }

        protected override void OnExecute(object context, params object[] parameters)
        {

        }
    }
}
