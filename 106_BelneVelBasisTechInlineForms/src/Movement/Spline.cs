/*
 * Works the same way for the spline form as Old does: a change of movement type reopens the form
 * under another provider and passes the current parameters along. PTP, LIN and CIRC go to the Old
 * provider, and SPL, SPTP, SLIN and SCIRC go to the Spline provider, with the chosen type passed
 * in both cases. Any other type goes to "…Movement.{type}" with an empty type argument.
 */
using System.Globalization;
using BelneVel.Common.Technology.InlineFormGeneration;
using BelneVel.Common.Technology.MovementBasics;
using BelneVel.Common.Technology.TechHandler2;

namespace BelneVel.BasisTech.InlineForms.Movement {
    public class Spline : NewMovementInlineForm {
        public override void OnMovementTypeChanged(ChildBase childBase, string oldValue, string newValue) {
            string ifp = $"BelneVel.BasisTech.InlineForms.Movement.{newValue}";

            bool ignoreSwitchAndHandleNewIFP = false;

            // Example: "PTP" selects "…Movement.Old" and passes "PTP". An unlisted value keeps the
            // name built from it and passes string.Empty.
            switch (newValue) {
                case "PTP":
                case "LIN":
                case "CIRC":
                    ifp = "BelneVel.BasisTech.InlineForms.Movement.Old";
                    ignoreSwitchAndHandleNewIFP = true;
                    break;
                case "SPL":
                case "SPTP":
                case "SLIN":
                case "SCIRC":
                    ifp = "BelneVel.BasisTech.InlineForms.Movement.Spline";
                    ignoreSwitchAndHandleNewIFP = true;
                    break;
            }

            var visibleParameterList = this.InlineFormGenerator.GetVisibleParameterList();

            if (visibleParameterList != null) {
                visibleParameterList.Close();
            }

            // Collected before Clear so the parameters still reflect the form that is being
            // replaced.
            InlineFormParameters parameters = GetParameters();

            this.InlineFormGenerator.Clear();
            // The opening cursor line is stored as an invariant-culture string, so the next
            // provider can insert at the same place.
            parameters.AddOrChange("Technology.LineCursorWasOnOpening",
                this.Module.LineCursorWasOnOpening.ToString(CultureInfo.InvariantCulture));

            this.DisplayOtherProvider(ifp, ignoreSwitchAndHandleNewIFP ? newValue : string.Empty, string.Empty,
                parameters);
        }
    }
}
