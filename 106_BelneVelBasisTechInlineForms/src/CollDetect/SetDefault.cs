/*
 * Supplies the "SetDefault" variant of the collision-detection inline form. Its KRL matches the
 * base class output: a "COLLDETECT SetDefault" fold that holds the parameter set and a
 * SET_TQ_VALUES call.
 */
namespace BelneVel.BasisTech.InlineForms.CollDetect
{
    using BelneVel.Common.Technology.Krl;
    using BelneVel.Common.Technology.TechHandler2;
    using BelneVel.Krl;

    /// <summary>
    /// Provider for CollDetect SetDefault.
    /// </summary>
    public class SetDefault : CollDetectBase
    {
        /// <inheritdoc />
        protected override void AddElementsAfter()
        {
            // Overwrites the list value the base just set from SelectedCDCommand, so this
            // provider's own command is shown.
            this.cdCommandField.Value = "SetDefault";
        }

        /// <inheritdoc />
        protected override string GenerateKrl()
        {
            var sl = new StatementList();

            // The header text is fixed, and the selected command is kept only in the fold
            // parameters.
            sl.Add(new Fold { Value = string.Format("COLLDETECT SetDefault ;%{{PE}}") });

            // Parameters
            sl.Add(this.GetParameters(), "FoldParametersStart", "FoldParametersEnd");

            // Call procedures
            sl.AddCall("SET_TQ_VALUES");

            sl.Add(new FoldEnd());

            return sl.ToKrl();
        }
    }
}
