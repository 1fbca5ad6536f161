using System.Collections.Generic;
using LanviTix.ProgrammingCore.Execution;
using TelveVo.Create3D;

namespace LanviTix.Programming.PropertyEditor.Resolvers
{
    internal partial class PositionFrameProperties
    {
        /// <summary>
        /// After the position changed, each valid statement that uses it is handed to the process handler of its
        /// robot's executor, so the process (path, times) follows the new position.
        /// </summary>
        private void UpdateStatementProcessHandlers(IList<IStatement> statements)
        {
            if (statements == null)
            {
                return;
            }

            foreach (var statement in statements)
            {
                if (statement == null || !statement.IsValid)
                {
                    continue;
                }

                var handler = (statement.Routine?.Program?.Executor as KrlExecutor)?.StatementHandler;
                handler?.UpdateStatement(statement);
            }
        }
    }
}
