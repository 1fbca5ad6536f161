/*
 * Converts motion inline forms between KRL statements and InlineFormMotionStatement objects, and
 * is exported through MEF for both directions. On import, GetStatementTransformationCount claims
 * the statements only when the technology named in them resolves to an IMotionInlineForm.
 * Transform then runs that form's KRL importer over the statements and attaches the form to a new
 * statement. On export, Transform aligns the form's BaseType parameter with the statement's frame
 * data, asks the form's KRL code generator for code and appends it to the output. Failures in both
 * directions are wrapped through ErrorMessageHelper.
 */
using System;
using System.ComponentModel.Composition;
using BelneVel.Krl2;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;
using LanviTix.Programming.TechnologyCore.Statements;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Conversion;
using LanviTix.ProgrammingCore.Transformation;
using LanviTix.ProgrammingCore.Transformation.KrlToModel;
using LanviTix.ProgrammingCore.Transformation.ModelToKrl;
using Landalia.TechnologyCore;
using Landalia.TechnologyCore.CodeGenerators;
using Properties = LanviTix.Programming.TechnologyCore.Properties;
using IStatement = TelveVo.Create3D.IStatement;

namespace LanviTix.Programming.TechnologyCore.Transformation
{
    [Export(typeof(IKrlToLanviTixStatementTransformer))]
    [Export(typeof(ILanviTixStatementToKrlTransformer))]
    public class InlineFormMotionStatementTransformer :
        ToKrlStatementTransformer<InlineFormMotionStatement>,
        IKrlToLanviTixStatementTransformer
    {
        [ImportingConstructor]
        public InlineFormMotionStatementTransformer([NotNull, Import] ITechnologyManager technologyManager)
        {
            TechnologyManager = technologyManager ?? throw new ArgumentNullException(nameof(technologyManager));
        }

        /// <summary>
        /// Reports a priority of 500, against the 400 reported by InlineFormStatementTransformer.
        /// </summary>
        public override int Priority => 500;

        public int GetStatementTransformationCount(ITransformationPreparationContext context)
        {
            var technologyCount = TransformationUtils.GetTechnologyInfo(context.Statements,
                                                                        out var provider,
                                                                        out var command,
                                                                        out var variant);

            // Zero means the statements carry no technology information, so this transformer
            // claims nothing.
            if (technologyCount <= 0) return 0;
            var component = context.Routine?.Program?.Executor?.Node?.Component;

            // A resolved form that is not a motion form also yields 0, leaving the statements to
            // other transformers. For example, a count of 3 with a motion form returns 3.
            return (TechnologyManager.GetInlineForm(component, provider, command, variant) as IMotionInlineForm) == null ? 0 : technologyCount;
        }

        public void Transform(IKrlToLanviTixTransformationContext context)
        {
            TransformationUtils.GetTechnologyInfo(context.GetAllStatements(),
                                                  out var provider,
                                                  out var command,
                                                  out var variant);

            var component = context.Routine?.Program?.Executor?.Node?.Component;
            // The direct cast expects the same lookup to give the motion form that
            // GetStatementTransformationCount found for these statements.
            var inlineForm = (IMotionInlineForm)TechnologyManager.GetInlineForm(component, provider, command, variant);

            try
            {
                // this call can change the statements
                // ReSharper disable once PossibleMultipleEnumeration
                inlineForm.GetImporter<IKrlLanguageImporter>("krl").Import(context.GetAllStatements());
            }
            catch (Exception ex)
            {
                throw ErrorMessageHelper.CreateException(context, inlineForm, ex);
            }

            // The statement is created only after a successful import, so a failed import adds
            // nothing to the context.
            context.AddStatement<InlineFormMotionStatement>().Assign(inlineForm);
        }

        internal ITechnologyManager
        TechnologyManager { get; }

        public override void Transform(InlineFormMotionStatement statement, ILanviTixStatementTransformationContext context)
        {
            IInlineForm inlineForm = statement.GetInlineForm();

            if (inlineForm == null)
            {
                throw new InvalidOperationException(
                    "The statement must contain an inline form to provide code generation.");
            }

            // Runs before the generator is fetched, so the generated code reflects the adjusted
            // BaseType value.
            CorrectBaseType(statement, inlineForm);

            var codeGenerator = inlineForm.GetCodeGenerator("KRL");

            if (codeGenerator == null)
            {
                throw new InvalidOperationException(
                    string.Format(Properties.Resources.CodeGeneratorNotFound, inlineForm.Technology.Name));
            }

            // A statement with a parent path is generated inside an enclosing block. In that case
            // the cast requires the KRL generator to be an ISplineElementCodeGenerator.
            if (statement.ParentPath != null)
                ((ISplineElementCodeGenerator)codeGenerator).RunsInsideBlock = true;

            try
            {
                var codeEnvironment = new LanviTixCodeGeneratorEnvironment(context);
                var result = codeGenerator.GenerateCode(codeEnvironment);
                context.Append(result.Code);
            }
            catch (Exception ex)
            {
                throw ErrorMessageHelper.CreateStatementTransformationException(statement, inlineForm, ex);
            }
        }

        /// <summary>
        /// Change the base type of the code generator to maintain backward compatibility
        /// with implementations that use the old behavior for the base type.
        /// </summary>
        private static void CorrectBaseType(ILanviTixFrameDataStatement statement, IInlineForm inlineForm)
        {
            if (!inlineForm.ContainsParameter("BaseType"))
                return;

            // Overwrites whatever value the form holds. For example, a frame with BaseType.TOOL
            // sets the parameter to EK.
            inlineForm.GetParameter("BaseType").Value = GetIlfBaseType(statement.ToFrameData().BaseType);
        }

        private static string GetIlfBaseType(BaseType baseType)
        {
            switch (baseType)
            {
                // Unknown shares the mapping of BASE, so a frame without a known base type is
                // treated as a normal base.
                case BaseType.Unknown:
                case BaseType.BASE:
                    return "NORMAL";
                case BaseType.TOOL:
                    return "EK";
                case BaseType.EXTERNAL_TOOL:
                    return "LK";
                default:
                    // Any other enum value throws. Because CorrectBaseType runs outside the try in
                    // Transform, this exception reaches the caller unwrapped.
                    throw new ArgumentOutOfRangeException(nameof(baseType), baseType, null);
            }
        }
    }
}
