/*
 * Carries one inline-form group found by GetElementInfo: its statements from the fold through the
 * EndFold, plus the provider, command and variant read from its parameters.
 */
using BelneVel.Krl2.Contracts;

namespace Landalia.TechnologyCore.Utils
{
    public class SplineElementInfo
    {
        public SplineElementInfo(IKrlStatement[] statements)
        {
            Statements = statements;
        }

        public string Command { get; set; }

        public string Provider { get; set; }

        public IKrlStatement[] Statements { get; }

        public string Variant { get; set; }
    }
}
