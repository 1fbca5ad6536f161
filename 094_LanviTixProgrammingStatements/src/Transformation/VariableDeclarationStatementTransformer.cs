/*
 * Converts KRL variable declarations into VariableDeclarationStatement objects and back. On
 * reading, the identifiers of one declaration are split into parameters of the enclosing function
 * and ordinary variables. Parameters are split again into out and in groups, and each group
 * becomes one statement whose names are joined with ", ". A boolean flag passed through the
 * helpers makes sure the declaration's comment lands on just the first statement created. On
 * writing, the output is an optional "DECL ", then the type, the names and the comment.
 */
namespace LanviTix.Programming.Statements.Transformation
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Linq;
    using LanviTix.ProgrammingCore;
    using LanviTix.ProgrammingCore.Statements;
    using LanviTix.ProgrammingCore.Transformation;
    using LanviTix.ProgrammingCore.Transformation.KrlToModel;
    using LanviTix.ProgrammingCore.Transformation.ModelToKrl;
    using KrlContracts = BelneVel.Krl2.Contracts;

    [Export(typeof(ILanviTixStatementToKrlTransformer))]
    [Export(typeof(IKrlToLanviTixStatementTransformer))]
    public class VariableDeclarationStatementTransformer : StatementTransformer<VariableDeclarationStatement, KrlContracts.IVariableDeclaration>
    {
        public override int Priority => -1;

        /// <inheritdoc />
        public override void TransformToKrl(VariableDeclarationStatement statement, ILanviTixStatementTransformationContext context)
        {
            if (statement.UseDecl)
            {
                context.Append("DECL ");
            }

            context.Append(statement.DataType + " ");
            // A null name writes nothing after the type and its trailing space.
            context.Append(statement.VariableName ?? string.Empty);

            context.Append(GetComment(statement, context));
        }

        /// <inheritdoc />
        public override void TransformToSimStatement(KrlContracts.IVariableDeclaration statement, IKrlToLanviTixTransformationContext context)
        {
            // The flag is returned by each helper and fed into the next one, so once a statement
            // has taken the comment, later groups get none.
            bool commentRequired = !string.IsNullOrWhiteSpace(statement.Comment);

            IEnumerable<KrlContracts.IKrlIdentifier> identifiers = statement.GetIds();
            // GroupBy keeps the order of the first occurrence of each key. Example: identifiers a
            // (ordinary) then p (parameter) give groups false{a} and true{p}, so the statement for
            // a receives the comment.
            IEnumerable<IGrouping<bool, KrlContracts.IKrlIdentifier>> groups = identifiers.GroupBy(IsFunctionParameter);

            foreach (IGrouping<bool, KrlContracts.IKrlIdentifier> group in groups)
            {
                if (group.Key)
                {
                    commentRequired = CreateFunctionParameters(context, statement, group, commentRequired);
                }
                else
                {
                    commentRequired = CreateLocalVariableDeclaration(context, statement, group, commentRequired);
                }
            }
        }


        private bool CreateFunctionParameters(
            IKrlToLanviTixTransformationContext context,
            KrlContracts.IVariableDeclaration variableDeclaration,
            IEnumerable<KrlContracts.IKrlIdentifier> identifiers,
            bool commentRequired)
        {
            // The flag first records whether the comment has been placed on a parameter statement.
            bool first = false;
            // Sorting by parameter index before grouping means the group holding the
            // lowest-indexed parameter comes first and is the one that can take the comment.
            IEnumerable<KrlContracts.IKrlIdentifier> orderedIdentifiers = identifiers.OrderBy(GetParameterIndex);
            IEnumerable<IGrouping<bool, KrlContracts.IKrlIdentifier>> groups = orderedIdentifiers.GroupBy(IsOutParameter);
            foreach (IGrouping<bool, KrlContracts.IKrlIdentifier> group in groups)
            {
                FunctionParameterType modifier = group.Key ? FunctionParameterType.Out : FunctionParameterType.In;
                VariableDeclarationStatement param = CreateParameter(
                    context,
                    variableDeclaration,
                    group.OrderBy(GetParameterIndex).ToArray(),
                    modifier);
                if (commentRequired && !first)
                {
                    param.SetComment(variableDeclaration.Comment);
                    first = true;
                }
            }

            return commentRequired && !first;
        }

        private VariableDeclarationStatement CreateParameter(
            IKrlToLanviTixTransformationContext context,
            KrlContracts.IVariableDeclaration variableDeclaration,
            KrlContracts.IKrlIdentifier[] identifiers,
            FunctionParameterType modifier)
        {
            var lineSpan = new LineSpan(variableDeclaration.Line, variableDeclaration.Line);
            VariableDeclarationStatement param = context.AddStatement<VariableDeclarationStatement>(lineSpan);
            param.VariableName = this.CombinedIdentifiers(identifiers);
            SetDataType(param, variableDeclaration.Type);
            param.UseDecl = variableDeclaration.Decl;
            param.ParameterType = modifier;
            // The group is sorted, so its first identifier carries the smallest index, and that
            // index becomes the statement's ParameterIndex.
            param.ParameterIndex = this.GetParameterIndex(identifiers[0]);

            return param;
        }

        private string CombinedIdentifiers(IEnumerable<KrlContracts.IKrlIdentifier> identifiers)
        {
            return string.Join(", ", identifiers.Select(x => x.ToKrl()));
        }

        private bool IsOutParameter(KrlContracts.IKrlIdentifier identifier)
        {
            KrlContracts.IKrlParameterDefinition definition = GetParameterDefinition(identifier);
            // A null In counts as an in parameter, so only an explicit false makes an out
            // parameter; identifiers that are not parameters return false.
            return definition != null && !(definition.In ?? true);
        }

        private KrlContracts.IKrlParameterDefinition GetParameterDefinition(KrlContracts.IKrlIdentifier identifier)
        {
            return this.GetParameterDefinition(identifier, out _);
        }

        private KrlContracts.IKrlParameterDefinition GetParameterDefinition(KrlContracts.IKrlIdentifier identifier, out KrlContracts.IKrlFunction function)
        {
            function = identifier.GetParentNode<KrlContracts.IKrlFunction>();

            // Names are matched case-insensitively against the enclosing function's parameter
            // definitions; with no enclosing function, the result is null.
            return function?.ParameterDefinitions.FirstOrDefault(
                p => string.Equals(p.Id.Name, identifier.Name, StringComparison.InvariantCultureIgnoreCase));
        }

        private int GetParameterIndex(KrlContracts.IKrlIdentifier identifier)
        {
            KrlContracts.IKrlParameterDefinition definition = this.GetParameterDefinition(identifier, out var function);

            if (definition == null)
            {
                // Identifiers that are not parameters get int.MaxValue, which sorts them after all
                // real parameters.
                return int.MaxValue;
            }

            var result = function.ParameterDefinitions.IndexOf(definition);
            return result;
        }

        private bool CreateLocalVariableDeclaration(
            IKrlToLanviTixTransformationContext context,
            KrlContracts.IVariableDeclaration variableDeclaration,
            IEnumerable<KrlContracts.IKrlIdentifier> identifiers,
            bool commentRequired)
        {
            var lineSpan = new LineSpan(variableDeclaration.Line, variableDeclaration.Line);
            VariableDeclarationStatement declarationStatement = context.AddStatement<VariableDeclarationStatement>(lineSpan);
            declarationStatement.VariableName = this.CombinedIdentifiers(identifiers);
            SetDataType(declarationStatement, variableDeclaration.Type);
            declarationStatement.UseDecl = variableDeclaration.Decl;
            declarationStatement.ParameterType = FunctionParameterType.None;
            if (commentRequired)
            {
                declarationStatement.SetComment(variableDeclaration.Comment);
            }

            // Always returns false, because the comment has now either been placed here or was
            // never required.
            return false;
        }

        private bool IsFunctionParameter(KrlContracts.IKrlIdentifier identifier)
        {
            return this.GetParameterDefinition(identifier) != null;
        }

        private static void SetDataType(VariableDeclarationStatement declarationStatement, KrlContracts.IKrlDataType dataType)
        {
            // For an array type, the element type's name replaces the array type's name as the
            // DataType.
            var type = dataType.GetName();
            if (dataType is BelneVel.Krl2.ObjectModel.ArrayOf arrayOf)
            {
                type = arrayOf.ElementType.GetName();
            }

            declarationStatement.DataType = type;
        }
    }
}
