/*
 * Lists the statement node types an interpreter class handles; for example, LoopInterpreter
 * declares Loop and EndLoop.
 */
using System;

namespace BelneVel.KrlInterpreter.Processing.Statements
{
    public class StatementTypeAttribute : Attribute
    {
        public StatementTypeAttribute(params Type[] types)
        {
            Types = types;
        }

        public Type[] Types { get; private set; }
    }
}
