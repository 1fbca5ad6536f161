/*
 * Builds the KRL fold text for a search movement: a ";FOLD" header made of the field fold string,
 * the parameter string and the behavior's point and trigger parameter, then optional child lines,
 * then ";ENDFOLD", and passes the result to GenerateFoldKrl. GenerateFold must create Fields
 * before either KRL method runs, because both read Fields for the header. The movement reports
 * fixed values: end velocity 0, acceleration 100, PLC trigger 0, and no parent notification on
 * change.
 */
using BelneVel.DraraNor.InlineForms.Configuration;
using BelneVel.DraraNor.InlineForms.Fields;
using BelneVel.DraraNor.InlineForms.Behavior;

using System;
using System.Linq;
using System.Text;
using BelneVel.Common.Technology.TechHandler2;
using BelneVel.DraraNor.InlineForms.Helper;
using BelneVel.Common.Technology.TechHandler2.FileWork;

namespace BelneVel.DraraNor.InlineForms.Movement
{
    /// <summary>
    /// Class that represents a search routine in ILF
    /// </summary>
    public class SearchMovement : MovementBase
    {
        protected override void GenerateFold()
        {
            // Both KRL methods read GetFoldString and GetParamsString from these fields, so they
            // depend on this step having run.
            Fields = new Fields.Fields(base.InlineFormGenerator, Parameters, base.GlobalCache);
            Fields.AddConfiguredFields(MovementType);
            SetMaxToolAndBase();
        }

        protected override void InitMovementType()
        {
            MovementType = MovementTypes.SUCHEN;
            WhenOpenMovementType = MovementType;
        }

        protected override void SetBehavior()
        {
            // The behavior supplies the point and trigger parameter that ends each generated
            // header line.
            InlineFormBehavior = new BehaviorSearch(this);
        }

        public override int GetEndVelocity
        {
            get { return 0; }
        }

        public override int GetAcceleration
        {
            get { return 100; }
        }

        public override int GetPlcTrigger
        {
            get
            {
                return 0;
            }
        }

        public override bool NotfiyParentOnChange
        {
            get
            {
                return false;
            }
        }

        protected override bool GenerateKrlFromPaste(out string foldStr, out string triggerStr, out string secondTriggerStr, string pasteBuffer, bool generateWithChilds = true)
        {
            StringBuilder fold = new StringBuilder();
            var currentFoldString = Fields.GetFoldString;
            var paramsString = Fields.GetParamsString;
            fold.AppendLine(string.Format(";FOLD {0};%{{P}}%MKUKATPVW,%CSUCHEN,%VSUCHEN,%P {1}{2}", currentFoldString.Trim(), paramsString, InlineFormBehavior.GetPointAndTriggerParameter()));
            // A cut never carries children, so the output is only the header followed by
            // ";ENDFOLD".
            if (!(OpenReason.OpenAction == OpenActions.CUT) && generateWithChilds)
            {
                // add children from the paste buffer
                var folds = IlfFunctions.GetCurrentFoldFromPasteBuffer(Parameters, pasteBuffer).DirectChildFolds.ToArray();
                foreach (var child in folds)
                {
                    fold.AppendLine(child.Text);
                }
            }
            fold.Append(";ENDFOLD");

            var krl = fold.ToString();
            return GenerateFoldKrl(out foldStr, out triggerStr, out secondTriggerStr, krl);
        }

        protected override bool GenerateKrl(out string foldStr, out string triggerStr, out string secondTriggerStr, string krl, bool generateWithChilds = true)
        {
            string[] krlSplit; // split krl in lines
            // For empty input or a cut, slot 0 receives the header below. Joining the two slots
            // then yields "header\r\n;ENDFOLD".
            if (string.IsNullOrEmpty(krl) || OpenReason.OpenAction == OpenActions.CUT)
            {
                krlSplit = new string[2];
                krlSplit[1] = ";ENDFOLD"; // ENDFOLD needed, we cannot merge it with header, and mwith footer, because footer is empty
            }
            else
            {
                // Removing empty entries keeps CRLF endings from adding blank lines. Every line
                // after the first, children and ";ENDFOLD" included, is kept as is.
                krlSplit = krl.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
            }
            var currentFoldString = Fields.GetFoldString;
            var paramsString = Fields.GetParamsString;
            // The first line is replaced by the newly built header. For example, a four-line fold
            // keeps its lines two to four.
            krlSplit[0] = string.Format(";FOLD {0};%{{P}}%MKUKATPVW,%CSUCHEN,%VSUCHEN,%P {1}{2}", currentFoldString.Trim(), paramsString, InlineFormBehavior.GetPointAndTriggerParameter());

            // Without children, the old body is dropped and only the header and ";ENDFOLD" remain.
            if (!generateWithChilds && OpenReason.OpenAction != OpenActions.CUT) // children? open with children?normal open
            {
                StringBuilder fold = new StringBuilder();
                fold.AppendLine(krlSplit[0]);
                fold.Append(";ENDFOLD");
                return GenerateFoldKrl(out foldStr, out triggerStr, out secondTriggerStr, fold.ToString());
            }

            return GenerateFoldKrl(out foldStr, out triggerStr, out secondTriggerStr, String.Join("\r\n", krlSplit));
        }
    }
}
