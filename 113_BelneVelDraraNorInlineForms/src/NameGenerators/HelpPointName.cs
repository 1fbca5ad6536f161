/*
 * Builds a point name as Prefix + index + Suffix, which is "P" plus the index by default, e.g.
 * "P7". The index is worked out on the first read of Index and then cached, so every later read
 * and every GetName call returns the same number. For the open actions that reuse a stored point,
 * the index comes from the form parameter under pointParamKey if it parses to zero or more.
 * Otherwise it starts at the local variable VW_NEXT_FREE and climbs until the generated name is
 * not a declared local variable.
 */
using BelneVel.Common.Technology.TechHandler2;
using BelneVel.Common.Technology.TechHandler2.ParameterParser;
using BelneVel.DraraNor.InlineForms.Helper;

namespace BelneVel.DraraNor.InlineForms.NameGenerators
{
    public class HelpPointName
    {
        protected readonly InlineFormOpenReasons openReason;
        protected readonly InlineFormParameters inlineFormParameters;

        protected readonly VariableProvider variable;
        private readonly string pointParamKey;

        private int currentIndex;

        public HelpPointName(InlineFormOpenReasons openReason, InlineFormParameters inlineFormParameters, VariableProvider variable, string pointParamKey)
        {
            this.openReason = openReason;
            this.inlineFormParameters = inlineFormParameters;
            this.variable = variable;
            this.pointParamKey = pointParamKey;

            // int.MinValue marks the index as not yet computed, so Index knows whether to return
            // its cached value.
            this.currentIndex = int.MinValue;
        }

        public virtual int Index
        {
            get
            {
                if (this.currentIndex != int.MinValue)
                {
                    return this.currentIndex;
                }

                if (this.openReason.OpenAction == OpenActions.LineWasDeleted ||
                    this.openReason.OpenAction == OpenActions.OpenedByUser ||
                    this.openReason.OpenAction == OpenActions.TechGroupChanged)
                {
                    // Ist der Punktparameter als Wert im Parser vorhanden?
                    if (this.inlineFormParameters.ContainsKey(this.pointParamKey))
                    {
                        // Ja - Index ermitteln
                        this.currentIndex = Functions.ConvertToInt(this.inlineFormParameters[this.pointParamKey]);

                        // A negative value is not used; control falls through and currentIndex is
                        // overwritten by the free-index search below.
                        if (this.currentIndex >= 0)
                        {
                            return this.currentIndex;
                        }
                    }
                }

                this.currentIndex = this.variable.GetLocalIntVariable("VW_NEXT_FREE");

                var helpName = string.Format("{0}{1}{2}", this.Prefix, this.currentIndex, this.Suffix);
                // Example: VW_NEXT_FREE is 5 and P5 and P6 are declared, so the loop stops at 7
                // and the name is "P7".
                while (this.variable.IsLocalVariableDeclared(helpName))
                {
                    // Ermittelten Index prüfen
                    this.currentIndex++;
                    helpName = string.Format("{0}{1}{2}", this.Prefix, this.currentIndex, this.Suffix);
                }

                return this.currentIndex;
            }
        }

        public virtual string GetName
        {
            get
            {
                return string.Format("{0}{1}{2}", this.Prefix, this.Index, this.Suffix);
            }
        }

        /// <summary>
        /// Prefix and Suffix are virtual. Index builds its candidate names from them, so the
        /// declared-variable check always tests the same format that GetName returns.
        /// </summary>
        public virtual string Prefix
        {
            get
            {
                return "P";
            }
        }

        public virtual string Suffix
        {
            get
            {
                return string.Empty;
            }
        }
    }
}
