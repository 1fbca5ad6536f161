/*
 * Converts generic inline forms between KRL statements and InlineFormStatement objects, and is
 * exported through MEF for both directions. During import preparation it first looks for explicit
 * technology information, or else the best-matching expert technology, and builds the inline form
 * from it. Failing that, it asks each technology for a KRL import handler and stores the first
 * responsible one under the key importHandler. The import later uses that stored handler when
 * present, and otherwise the inline form with its KRL importer, so the handler path depends on
 * GetStatementTransformationCount having run on the same shared context. Export mirrors the motion
 * transformer without base type handling.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using BelneVel.Krl2;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;
using LanviTix.Programming.TechnologyCore.Properties;
using LanviTix.Programming.TechnologyCore.Statements;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Transformation;
using LanviTix.ProgrammingCore.Transformation.KrlToModel;
using LanviTix.ProgrammingCore.Transformation.ModelToKrl;
using Landalia.TechnologyCore;
using Landalia.TechnologyCore.ExpertTechnologies;
using TelveVo.Create3D;
using IStatement = TelveVo.Create3D.IStatement;

namespace LanviTix.Programming.TechnologyCore.Transformation
{
    [Export(typeof(ILanviTixStatementToKrlTransformer))]
    [Export(typeof(IKrlToLanviTixStatementTransformer))]
    public class InlineFormStatementTransformer :
        ToKrlStatementTransformer<InlineFormStatement>,
        IKrlToLanviTixStatementTransformer
    {
        public ITechnologyManager TechnologyManager { get; }

        [ImportingConstructor]
        public InlineFormStatementTransformer([Import] ITechnologyManager technologyManager)
        {
            TechnologyManager = technologyManager ?? throw new ArgumentNullException(nameof(technologyManager));
        }

        public override int Priority => 400;

        public int GetStatementTransformationCount(ITransformationPreparationContext context)
        {
            TechnologyInfo technologyInfo =
                context.GetOrAddTransformerData(ComputeTechnologyInfo);

            // Both a valid technology info and a resolvable inline form are needed. Otherwise the
            // import-handler search below gets a chance.
            if(technologyInfo.IsValid() && context.GetOrAddTransformerData(CreateInlineForm) != null)
                return technologyInfo.StatementCount;

            var expertContext = new KrlContext(context.Statements);
            ISimComponent component = context.GetOrAddTransformerData(GetRobot);

            // The first technology whose handler reports IsResponsible wins, and later
            // technologies are not asked.
            foreach(ITechnology technology in TechnologyManager.GetTechnologies(component))
            {
                IKrlImportHandler importHandler = technology.GetImportHandler(expertContext);
                if(importHandler.IsResponsible)
                {
                    // Stored so that ExecuteImport uses this handler instead of creating an inline
                    // form.
                    context.AddTransformerData("importHandler", importHandler);
                    return importHandler.StatementImportCount;
                }
            }

            return 0;
        }

        private TechnologyInfo ComputeTechnologyInfo(ISharedTransformationContext context)
        {
            ISimComponent component = context.GetOrAddTransformerData(GetRobot);
            return ComputeTechnologyInfo(TechnologyManager, component, context.GetAllStatements());
        }

        internal static TechnologyInfo ComputeTechnologyInfo(ITechnologyManager technologyManager,
                                                             ISimComponent component,
                                                             IReadOnlyCollection<IKrlStatement> statements)
        {
            var statementCount = TransformationUtils.GetTechnologyInfo(statements,
                                                                       out var provider,
                                                                       out var command,
                                                                       out var variant);

            // A positive count means the statements name the technology explicitly, which takes
            // precedence over any expert technology guess.
            if(statementCount > 0)
            {
                return new TechnologyInfo
                       {
                           StatementCount = statementCount,
                           Provider = provider,
                           Command = command,
                           Variant = variant
                       };
            }

            // if no info id there, search

            var bestCount = TechnologyInfo.Empty;
            foreach(IExpertTechnology expertTechnology in technologyManager.GetTechnologies(component).OfType<IExpertTechnology>())
            {
                // Only the first statement is offered to each expert technology. With no
                // statements, FirstOrDefault passes null.
                TechnologyInfo technologyInfo = expertTechnology.GetTechnologyInfo(statements.FirstOrDefault());
                // The strict comparison keeps the earliest technology on ties: counts 2, 5, 5
                // select the first technology reporting 5.
                if(technologyInfo.IsValid() && technologyInfo.StatementCount > bestCount.StatementCount)
                {
                    bestCount = technologyInfo;
                }
            }

            // Stays TechnologyInfo.Empty when no expert technology returned valid info.
            return bestCount;
        }

        public void Transform(IKrlToLanviTixTransformationContext context)
        {
            IInlineForm inlineForm = ExecuteImport(context);
            // The new statement is added only after the import succeeded, since ExecuteImport
            // throws on any failure.
            context.AddStatement<InlineFormStatement>().Assign(inlineForm);
        }

        private IInlineForm ExecuteImport(IKrlToLanviTixTransformationContext context)
        {
            // Starts null so that a failure before an inline form exists produces a message naming
            // the technology as [Unknown].
            IInlineForm inlineForm = null;
            try
            {
                var importHandler = context.GetTransformerData<IKrlImportHandler>("importHandler");
                if(importHandler != null)
                {
                    // The handler produces the inline form itself, and on this path the statements
                    // are not passed to an importer.
                    inlineForm = importHandler.Import();
                }
                else
                {
                    inlineForm = context.GetOrAddTransformerData(CreateInlineForm);
                    // this call can change the statements
                    // ReSharper disable once PossibleMultipleEnumeration
                    inlineForm.GetImporter<IKrlLanguageImporter>("krl").Import(context.GetAllStatements());
                }

                return inlineForm;
            }
            catch (Exception e)
            {
                throw ErrorMessageHelper.CreateException(context, inlineForm, e);
            }
        }

        private IInlineForm CreateInlineForm(ISharedTransformationContext context)
        {
            var technologyInfo = context.GetOrAddTransformerData(ComputeTechnologyInfo);
            // An invalid technology info gives null, as does info that matches neither lookup
            // below.
            if(technologyInfo.IsValid())
            {
                ISimComponent component = context.GetOrAddTransformerData(GetRobot);

                IControllerTechnologyManager controllerTechnologyManager = TechnologyManager.GetTechnologyManager(component);
                // Provider, command and variant take precedence over the technology and inline
                // form identifiers.
                if(technologyInfo.TryGetProviderInfo(out string provider, out string command, out string initialVariant))
                    return controllerTechnologyManager.GetInlineForm(provider, command, initialVariant);

                if(technologyInfo.TryGetIdentifierInfo(out string technologyIdentifier, out string inlineFormIdentifier))
                {
                    ITechnology technology = controllerTechnologyManager.GetTechnology(technologyIdentifier);
                    if(technology != null && technology.TryGetInlineForm(inlineFormIdentifier, out IInlineForm inlineForm))
                        return inlineForm;
                }
            }

            return null;
        }

        private ISimComponent GetRobot(ISharedTransformationContext context)
        {
            // Walks routine, program, executor and node, returning null at the first missing link.
            IRoutine routine = context.Routine;
            if(routine == null)
                return null;
            IProgram program = routine.Program;
            if(program == null)
                return null;
            IExecutor executor = program.Executor;
            if(executor == null)
                return null;
            ISimNode simNode = executor.Node;
            if(simNode == null)
                return null;

            return simNode.Component;
        }

        public override void Transform(InlineFormStatement statement, ILanviTixStatementTransformationContext context)
        {
            // Follows the same export steps as InlineFormMotionStatementTransformer, without base
            // type correction or block handling.
            IInlineForm inlineForm = statement.GetInlineForm();

            if(inlineForm == null)
            {
                throw new InvalidOperationException(
                    "The statement must contain an inline form to provide code generation.");
            }

            var codeGenerator = inlineForm.GetCodeGenerator("KRL");

            if(codeGenerator == null)
            {
                throw new InvalidOperationException(
                    string.Format(Resources.CodeGeneratorNotFound, inlineForm.Technology.Name));
            }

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
    }
}
