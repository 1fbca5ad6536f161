/*
 * Supplies completion entries for a dat file, only while the caret is in a declaration list.
 * Inside an open "{" aggregate, it offers the members of the target structure that are not yet
 * assigned on the line. Otherwise, on a line without "=", it offers the DECL keyword, the built-in
 * types, the module's structure and enum types, and an array-initialization entry for each array
 * variable declared above the caret.
 */
namespace BelneVel.Editors.Krl.CompletionData
{
    using System.Collections.Generic;

    using ICSharpCode.AvalonEdit.CodeCompletion;
    using BelneVel.Editors.Common.CodeCompletion;
    using BelneVel.Krl2.Contracts;
    using BelneVel.Krl2.ObjectModel;

    public class DatFileCompletionDataProvider : KrlCompletionDataProvider
    {
        #region Constructors and Destructors

        public DatFileCompletionDataProvider(IKrlModelManager krlModelManager, string filePath)
            : base(krlModelManager, filePath)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// This method is reached through the base ProvideData, which returns early while Module is
        /// null or the caret is inside a string. That is why Module can be used here directly.
        /// </summary>
        protected override IEnumerable<ICompletionData> ProvideDataOverride(CompletionScope scope, CompletionContext context)
        {
            if (!scope.Equals(Scopes.InDeclarationList))
            {
                yield break;
            }

            // aggregateStart is the index of the nearest unclosed "{". It is used both to find the
            // structure type and to collect the components already written.
            if (IsInsideAggregate(context.StringBeforeCaret, out var aggregateStart))
            {
                var structInfo = GetStrucInfo(context.StringBeforeCaret, aggregateStart, Module);
                if (structInfo.IsValid())
                {
                    var usedComponents = this.GetUsedComponents(context.CaretLine, aggregateStart);
                    foreach (var completionData in this.ProvideStrucCompletionData(structInfo, usedComponents, Module))
                    {
                        yield return completionData;
                    }
                }
            }
            else
            {
                // Once "=" appears before the caret, the line is past the declaration part, so
                // neither keywords nor types apply.
                if (context.StringBeforeCaret.Contains("="))
                {
                    yield break;
                }

                yield return new KeywordCompletionData("DECL");
                foreach (var data in this.BuildInTypes)
                {
                    yield return data;
                }

                foreach (var data in this.GetTypeCompletionData(Module.DeclarationList, declaration => true))
                {
                    yield return data;
                }

                // Only arrays declared on earlier lines are offered, so an initialization never
                // comes before its declaration.
                foreach (var declaration in Module.DeclarationList)
                {
                    if (declaration is IVariableDeclaration variableDeclaration
                        && variableDeclaration.Type is ArrayOf arrayType
                        && variableDeclaration.Line < context.LineNumber)
                    {
                        yield return new ArrayInitializationCompletionData(variableDeclaration, arrayType.ElementType, arrayType.Rank);
                    }
                }
            }
        }

        #endregion
    }
}
