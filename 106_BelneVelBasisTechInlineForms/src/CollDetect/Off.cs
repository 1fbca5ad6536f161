/*
 * Supplies the "Off" variant of the collision-detection inline form. It reuses the base form and
 * list field, and when the form is accepted or a block change occurs it writes a fold headed
 * "COLLDETECT Off" that calls USE_CD_PARAMS with 0.
 */
namespace BelneVel.BasisTech.InlineForms.CollDetect
{
    using BelneVel.Common.Technology.Krl;
    using BelneVel.Common.Technology.TechHandler2;
    using BelneVel.Krl;

    /// <summary>
    /// Provider for CollDetect Off.
    /// </summary>
    public class Off : CollDetectBase
    {
        /// <inheritdoc />
        protected override void AddElementsAfter()
        {
            // Runs right after the base sets the list from SelectedCDCommand, so the list always
            // shows this provider's command.
            this.cdCommandField.Value = "Off";
        }

        /// <inheritdoc />
        protected override string GenerateKrl()
        {
            var sl = new StatementList();

            sl.Add(new Fold { Value = string.Format("COLLDETECT Off ;%{{PE}}") });

            // Parameters
            sl.Add(this.GetParameters(), "FoldParametersStart", "FoldParametersEnd");

            // Call procedures
            sl.AddCall("USE_CD_PARAMS", 0);

            sl.Add(new FoldEnd());

            return sl.ToKrl();
        }
    }
}
