/*
 * Generates point names like HelpPointName, with one extra rule for the circular movement types
 * CIR, KCIR and SCIR. For these types the free-index search also skips any index whose name equals
 * helpPointName, compared ignoring case. This keeps the point from getting the same name as its
 * help point. The class keeps its own pointParamKey and currentIndex fields, so the cache of this
 * override is separate from the base class's.
 */
using BelneVel.Common.Technology.TechHandler2;
using BelneVel.Common.Technology.TechHandler2.ParameterParser;
using BelneVel.DraraNor.InlineForms.Configuration;
using BelneVel.DraraNor.InlineForms.Helper;

namespace BelneVel.DraraNor.InlineForms.NameGenerators
{
    public class PointName : HelpPointName
    {
        private readonly MovementTypes movementType;
        private readonly string helpPointName;
        private readonly string pointParamKey;

        private int currentIndex;

        public PointName(InlineFormOpenReasons openReason, InlineFormParameters inlineFormParameters, VariableProvider variable, MovementTypes movementType, string helpPointName, string pointParamKey)
            : base(openReason, inlineFormParameters, variable, pointParamKey)
        {
            this.movementType = movementType;
            this.pointParamKey = pointParamKey;
            this.helpPointName = helpPointName;

            // int.MinValue means not yet computed. The first read of Index replaces it, and that
            // value is then returned on every later read.
            this.currentIndex = int.MinValue;
        }

        public override int Index
        {
            get
            {
                if (this.currentIndex != int.MinValue)
                {
                    return this.currentIndex;
                }

                // Only these three open actions reuse an index stored in the form parameters.
                // Every other action always gets a fresh free index.
                if (this.openReason.OpenAction == OpenActions.LineWasDeleted ||
                    this.openReason.OpenAction == OpenActions.OpenedByUser ||
                    this.openReason.OpenAction == OpenActions.TechGroupChanged)
                {
                    // Ist der Punktparameter als Wert im Parser vorhanden?
                    if (this.inlineFormParameters.ContainsKey(this.pointParamKey))
                    {
                        // Ja - Index ermitteln
                        this.currentIndex = Functions.ConvertToInt(this.inlineFormParameters[this.pointParamKey]);

                        if (this.currentIndex >= 0)
                        {
                            return this.currentIndex;
                        }
                    }
                }

                this.currentIndex = this.variable.GetLocalIntVariable("VW_NEXT_FREE");

                var helpName = string.Format("{0}{1}{2}", this.Prefix, this.currentIndex, this.Suffix);
                // Example: the type is CIR, helpPointName is "p6", VW_NEXT_FREE is 5 and P5 is
                // declared. 5 is skipped because P5 is declared, and 6 is skipped because "P6"
                // matches "p6". The result is 7.
                while (this.variable.IsLocalVariableDeclared(helpName) ||
                    ((this.movementType == MovementTypes.CIR || this.movementType == MovementTypes.KCIR || this.movementType == MovementTypes.SCIR) &&
                      string.Compare(helpName, this.helpPointName, System.StringComparison.OrdinalIgnoreCase) == 0))
                {
                    // Ermittelten Index prüfen
                    this.currentIndex++;
                    helpName = string.Format("{0}{1}{2}", this.Prefix, this.currentIndex, this.Suffix);
                }

                return this.currentIndex;
            }
        }
    }
}
