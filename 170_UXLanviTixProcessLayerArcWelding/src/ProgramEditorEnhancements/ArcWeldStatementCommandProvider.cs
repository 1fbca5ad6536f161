/*
 * Exports a single shared provider through MEF; each enumeration of GetCommands yields a new
 * create-arc-weld command object.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;

using LanviTix.ProgrammingCore;

namespace UX.LanviTix.ProcessLayer.ArcWelding.ProgramEditorEnhancements
{
    [Export(typeof(IStatementCommandProvider))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class ArcWeldStatementCommandProvider : IStatementCommandProvider
    {
        public IEnumerable<IStatementCommand> GetCommands()
        {
            yield return new CreateArcWeldStatementCommand();
        }
    }
}
