/*
 * Inline form for WAIT SEC with two modes set by UseInlineForm: a numeric Time, or a free KRL
 * TimeExpression with a comment. Visibility of Time, TimeExpression and Comment follows the mode,
 * and a numeric expression is copied into Time.
 */
using System.Collections.Generic;
using System.Globalization;
using Landalia.TechnologyCore.CodeGenerators;
using BelneVel.Krl2.Annotations;

namespace Landalia.TechnologyCore.InlineForms
{
    public class WaitSecInlineForm : InlineFormBase
    {
        public static readonly string Identifier = "WAITSEC";

        public WaitSecInlineForm(ITechnology technology)
            : this(technology, ParameterBuilder.ForWaitSec())
        {
        }

        public WaitSecInlineForm(ITechnology technology, [NotNull] IEnumerable<ICommandParameter> parameters)
            : base(technology, parameters)
        {
            RegisterParameterChangedCallback(
                "UseInlineForm",
                _ =>
                {
                    UpdateVisibility();
                }
            );

            RegisterParameterChangedCallback(
                "TimeExpression",
                OnWaitTimeExpressionChanged
            );

            SetupUseInlineFormCodeGeneratorSync();
            
            // Applies the visibility for the mode the parameters start in.
            UpdateVisibility();
        }

        [PropertyChangedBy(
            "Time", 
            "TimeExpression",
            "UseInlineForm"
        )]
        public override string DisplayText
        {
            get
            {
                // Expression mode shows the raw text, such as WAIT SEC myDelay; form mode shows
                // the number, such as WAIT SEC 2.5.
                if (UseInlineForm == false)
                {
                    var expression = ParameterDictionary.GetWaitTimeExpression();
                    return "WAIT SEC " + expression;
                }
                var time = ParameterDictionary.GetWaitTime();
                return "WAIT SEC " + time.ToInvariantString();
            }
        }

        public override string Name => Identifier;

        public bool UseInlineForm => GetParameterValue<bool>("UseInlineForm");

        protected override IInlineFormCodeGenerator GetKrlCodeGenerator()
        {
            return new WaitSecCodeGenerator(ParameterDictionary);
        }

        protected override IKrlLanguageImporter GetKrlParameterImporter()
        {
            return new WaitSecParameterImporter(this);
        }

        private void OnWaitTimeExpressionChanged(IParameterChangedContext context)
        {
            string value = context.Parameter.GetValue<string>();
            // Only parseable numbers update Time: 2.5 sets Time to 2.5, while a variable name
            // leaves Time at its previous value. NumberStyles.Any also accepts signs, thousands
            // separators and exponents.
            if (double.TryParse(value, NumberStyles.Any, NumberFormatInfo.InvariantInfo, out double seconds))
            {
                SetParameterValue("Time", seconds);
            }
        }

        private void UpdateVisibility()
        {
            // Form mode hides the comment; expression mode shows it alongside TimeExpression.
            if (UseInlineForm)
            {
                ShowParameter("Time");
                HideParameter("TimeExpression");
                HideParameter("Comment");
            }
            else
            {
                ShowParameter("TimeExpression");
                HideParameter("Time");
                ShowParameter("Comment");
            }
        }
    }
}
