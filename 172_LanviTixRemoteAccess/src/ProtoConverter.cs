/*
 * Maps program, routine, statement and position objects to the reply messages of
 * ProgrammingService. Routines and statements get their display text and icon from editor nodes
 * built by NodeFactory. Every item carries an IdHelper id so that a client can send it back in
 * later calls. Statement conversion recurses through scopes, so one GetStatements reply holds the
 * whole tree under a routine.
 */
using System.Linq;
using LanviTix.ProgrammingCore.Programs;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.Programming.Editor.Ui.Controls;
using LanviTix.Programming.Editor.Ui.Nodes;
using TelveVo.Create3D;

namespace LanviTix.RemoteAccess
{
    internal static class ProtoConverter
    {
        public static Program ConvertToProto(this IManagedProgram program)
        {
            // The missing source and dat files map to empty strings, because protobuf message
            // string setters reject null.
            var result = new Program
            {
                FullPath = program.FullPath,
                Name = program.Name,
                ProgramType = program.ProgramType.ConvertToProto(),
                KrlSourceFilePath = program.KrlSourceFile?.FullPath ?? string.Empty,
                KrlDatFilePath = program.KrlDatFile?.FullPath ?? string.Empty,
            };
            // Positions are sent only as references (an id and a name), not as full frames.
            result.Positions.AddRange(program.OriginalProgram.Positions.Select(p => p.ConvertToProtoReference()));
            return result;
        }

        public static Method ConvertToProto(this IRoutine routine)
        {
            var statementNode = NodeFactory.CreateNodeForSource(routine, null);
            // Method display text comes from the node's Description. Statements use the node's
            // ToString instead.
            return new Method
            {
                Id = routine.GetId(),
                DisplayText = statementNode.Description,
                Icon = statementNode.Icon
            };
        }

        public static Statement ConvertToProto(this IStatement statement)
        {
            var statementNode = NodeFactory.CreateNodeForSource(statement, null);
            var isStatementScope = statement is IStatementScope;
            var result = new Statement
            {
                Id = statement.GetId(),
                DisplayText = statementNode.ToString(),
                Icon = statementNode.Icon,
                StatementType = isStatementScope ? StatementType.Scope : StatementType.Single,
            };
            // Position statements also list the frames they use, as references.
            if (statement is IPositionStatement positionStatement)
                result.Positions.AddRange(positionStatement.Positions.Select(ConvertToProtoReference));
            if (isStatementScope)
                result.Children.AddRange(((IStatementScope)statement).Statements.Select(s => s.ConvertToProto()));
            return result;
        }

        public static PositionReference ConvertToProtoReference(this IPositionFrame positionFrame)
        {
            return new PositionReference
            {
                Id = positionFrame.GetId(),
                Name = positionFrame.Name,
            };
        }

        public static ProgramType ConvertToProto(this ProgrammingCore.Programs.ProgramType programType)
        {
            // The mapping goes by member name, ignoring case. A core program type with no
            // same-named member in the message enum makes Enum.Parse throw ArgumentException.
            return (ProgramType)System.Enum.Parse(typeof(ProgramType), programType.ToString(), true);
        }
    }
}
