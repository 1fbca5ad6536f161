/*
 * Edits a WHILE loop. Condition fields, their storage and their validation are handed to
 * CtrlStructParams, while this class adds the label and the CONT field and writes the loop KRL.
 * When IsCont is set, a CONTINUE line is written ahead of WHILE.
 */
namespace BelneVel.BasisTech.InlineForms.ControlStructure
{
    using BelneVel.KRCModel.Language;
    using BelneVel.BasisTech.InlineForms.Helper;
    using BelneVel.Common.Technology.InlineFormGeneration;
    using BelneVel.Common.Technology.TechHandler2;
    using BelneVel.Krl;
    using System.Text;

    public class While : CtrlStructBase
    {
        private IUserText userText;

        /// <summary>
        /// Fetched from the service provider on first access and cached in userText afterwards.
        /// </summary>
        public IUserText UserText => this.userText ?? (this.userText = this.GetService<IUserText>());

        protected override void BuildInlineForm()
        {
            InlineFormGenerator.AddLabel("WHILE");

            CtrlStructParams.AddConditionFields(InlineFormGenerator, UserAccess, this.numInOut, this.UserText, Messages);

            this.AddContField();

            // Command slot 3 is set to null on both the add-term and add-operator soft key bars.
            SoftKeyBars[CtrlStructParameters.SoftKeyBarAddTerm].SetCommandAt(3, null, true);
            SoftKeyBars[CtrlStructParameters.SoftKeyBarAddOp].SetCommandAt(3, null, true);
        }

        protected override bool CanCloseInlineForm()
        {
            if (!Validate())
            {
                return false;
            }

            return true;
        }

        protected override string GenerateKrl()
        {
            StringBuilder sb = new StringBuilder();

            // IsCont true with condition $IN[1] gives CONTINUE, WHILE $IN[1], a placeholder line
            // and ENDWHILE.
            if (IsCont)
            {
                sb.AppendLine("CONTINUE");
            }

            sb.AppendLine("WHILE " + CtrlStructParams.GetTheCondition());
            sb.AppendLine("   ;insert your code here");
            sb.AppendLine("ENDWHILE");

            return sb.ToString();
        }

        protected override InlineFormParameters GetParameters()
        {
            return new InlineFormParameters();
        }

        protected override void InitializeProperties(InlineFormParameters parameters)
        {
            CtrlStructParams.DeserializeFromInlineFormParameters(parameters, this.ModuleParameters, this.GlobalCache);

            // The CONT flag defaults to false when no source holds it.
            this.IsCont = ParameterHelper.GetInitialValue(CtrlParamIdentifiers.CtrlStructContParamIdentifier, parameters, this.ModuleParameters, this.GlobalCache, false);
        }

        protected override void RedeclareStructures()
        {
        }

        protected override void SaveLastUsedValuesToGlobalCacheAndModuleParameters()
        {
        }

        protected override void ShowSoftkeyBar()
        {
            this.SoftKeyBars[CtrlStructParameters.SoftKeyBarAddTerm].Show();
        }

        private bool Validate()
        {
            // Pending edits are flushed before the generator error check, which runs ahead of the
            // condition validation against the known variables.
            InlineFormGenerator.UpdatePendingInputs();

            if (!InlineFormGenerator.CheckInlineformForErrorsAndWriteMessage(this.Messages))
            {
                return false;
            }

            if (!CtrlStructParams.Validate(base.Variables))
            {
                return false;
            }

            return true;
        }
    }
}
