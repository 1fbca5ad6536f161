/*
 * Splits a flat statement sequence into groups. A fold starts a group that collects the following
 * statements until an end-fold closes it, and each statement outside a fold becomes a group of its
 * own.
 */
using System.Collections.Generic;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.Manipulation
{
    public class ManipulationFactory
    {
        public IList<StatementGroup> CreateStatementGoups(IEnumerable<IKrlStatement> statements)
        {
            var retval = new List<StatementGroup>();
            StatementGroup group = null; 
            foreach (var statement in statements)
            {
                var fold = statement as IKrlFold;
                if (fold != null)
                {
                    group = new StatementGroup
                    {
                        Fold = fold,
                        Statements = new List<IKrlStatement>()
                    };
                    retval.Add(group);
                    continue;
                }

                // An end-fold with no open group is dropped. A fold met while a group is still
                // open starts a new group, leaving the earlier one without an Endfold.
                if(statement is IKrlEndFold)
                {
                    if (group != null)
                    {
                        group.Endfold = (IKrlEndFold)statement;
                        group = null;
                    }
                    continue;
                }

                if (group != null)
                {
                    group.Statements.Add(statement);
                    continue;
                }

                group = new StatementGroup
                {
                    Statements= new List<IKrlStatement>()
                };
                group.Statements.Add(statement);
                retval.Add(group);
                group = null;

            }
            return retval;
        }
    }
}
