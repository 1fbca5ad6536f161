/*
 * Registers the path-creation command with the program editor through MEF; the Shared policy keeps
 * one provider per container, while each enumeration of GetCommands yields a new command instance.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using LanviTix.ProgrammingCore;

namespace UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.LandaliaPathStatement
{
    [Export(typeof(IStatementCommandProvider))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    // ReSharper disable once UnusedMember.Global
    public class LandaliaPathStatementCommandProvider : IStatementCommandProvider
    {
        public IEnumerable<IStatementCommand> GetCommands()
        {
            yield return new CreateLandaliaPathStatementCommand();
        }
    }
}
