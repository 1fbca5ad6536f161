/*
 * Reacts when the user picks another movement type by handing the current form's parameters to a
 * different inline form provider. PTP, LIN and CIRC go to the Old provider, and the four spline
 * types go to the Spline provider; in both cases the chosen type is passed along. Any other type
 * goes to "…Movement.{type}" with an empty type argument.
 */
using System.Globalization;
using BelneVel.Common.Technology.InlineFormGeneration;
using BelneVel.Common.Technology.MovementBasics;
using BelneVel.Common.Technology.TechHandler2;

namespace BelneVel.BasisTech.InlineForms.Movement {
    public class Old : OldMovementInlineForm {
        public override void OnMovementTypeChanged(ChildBase childBase, string oldValue, string newValue) {
            string ifp = $"BelneVel.BasisTech.InlineForms.Movement.{newValue}";

            bool ignoreSwitchAndHandleNewIFP = false;

            // Example: "SLIN" selects "…Movement.Spline" and passes "SLIN". An unlisted value such
            // as "X" keeps "…Movement.X" and passes string.Empty.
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

            // Parameters are read while the form's fields still exist, before Clear removes them.
            InlineFormParameters parameters = GetParameters();

            this.InlineFormGenerator.Clear();
            // The opening cursor line goes in as an invariant-culture string, for example 12
            // becomes "12", so the next provider receives it under this key.
            parameters.AddOrChange("Technology.LineCursorWasOnOpening",
                this.Module.LineCursorWasOnOpening.ToString(CultureInfo.InvariantCulture));

            this.DisplayOtherProvider(ifp, ignoreSwitchAndHandleNewIFP ? newValue : string.Empty, string.Empty,
                parameters);
        }
    }
}
