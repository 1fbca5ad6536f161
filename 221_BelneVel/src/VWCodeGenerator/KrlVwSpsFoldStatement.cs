/*
 * Defines an SPS fold statement that holds the statement collections callers fill with hidden,
 * trigger, analog VPROP and spline pre-trigger code. NeedTrigger and NeedAnaVpropTrigger report
 * whether the trigger and analog VPROP collections hold anything.
 */
using System.Text;

using BelneVel.KrcFileLib.Code.KRLDOM;

namespace BelneVel.VWCodeGenerator
{
    public partial class KrlVwSpsFoldStatement : KRLTechFoldStatement
    {
        public bool SecondTrigger;

        /// <summary>
        /// These collections are public fields that can be overwritten, which is why the Need
        /// properties check for null before counting.
        /// </summary>
        public KRLStatementCollection HiddenStatements = new KRLStatementCollection();

        public KRLStatementCollection TriggerStatements = new KRLStatementCollection();

        public KRLStatementCollection AnaVpropStatements = new KRLStatementCollection();

        public KRLStatementCollection SplinePreTriggerStatements = new KRLStatementCollection();

        /// <summary>
        /// Always built with OnlyCollapseMode plus KrlStatement and the "KUKATPVW" argument; the
        /// parameters go to the base and are numbered by FoldParameter.
        /// </summary>
        public KrlVwSpsFoldStatement(string text, string command, string variant, bool secondTrigger, params string[] parameters)
            :base(text, FoldAttributes.OnlyCollapseMode | FoldAttributes.KrlStatement, "KUKATPVW", command, variant, parameters)
        {
            SecondTrigger = secondTrigger;
        }

        public override string FoldParameter
        {
            get
            {
                StringBuilder foldParam = new StringBuilder();

                if (Module != null)
                {
                    foldParam.AppendFormat("%M{0}", Module);
                }
                if (Command != null)
                {
                    foldParam.AppendFormat(" %C{0}", Command);
                }
                if (Variant != null)
                {
                    foldParam.AppendFormat(" %V{0}", Variant);
                }
                bool firstParameter = true;
                // Unlike the macro fold, leading null parameters are skipped until the first
                // non-null one, and that entry keeps its position as its number, so {null, "src",
                // "USER"} gives " %P 2:src,3:USER".
                for (int i = 0; i < this.parameters.Count; i++)
                {
                    if (firstParameter)
                    {
                        if (parameters[i] != null)
                        {
                            foldParam.AppendFormat(" %P {0}:{1}", i + 1, parameters[i]);
                            firstParameter = false;
                        }
                    }
                    else
                    {
                        if (parameters[i] != null)
                        {
                            foldParam.AppendFormat(",{0}:{1}", i + 1, parameters[i]);
                        }
                    }
                }

                return foldParam.ToString();
            }
        }

        public bool NeedTrigger 
        {
            get
            {
                // True only when the collection is not null and holds at least one statement.
                return TriggerStatements != null && TriggerStatements.Count > 0;
            }
        }

        public bool NeedAnaVpropTrigger
        {
            get
            {
                return AnaVpropStatements != null && AnaVpropStatements.Count > 0;
            }
        }
    }
}
