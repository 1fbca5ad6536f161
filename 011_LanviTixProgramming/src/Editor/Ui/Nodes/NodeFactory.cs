/*
 * Maps a model object to the tree node type that displays it. The object is tested against a fixed
 * sequence of interfaces, and the node for the first match is constructed with the given owning
 * tree. CreateNodeForSource handles routines and statements, and CreateDataNodeForSource handles
 * the program's data and position frames. Both throw InvalidOperationException when nothing
 * matches.
 */
using System;
using TelveVo.Create3D;
using TelveVo.UX.Shared;
using LanviTix.Programming.Editor.Ui.Controls;
using LanviTix.ProgrammingCore;

namespace LanviTix.Programming.Editor.Ui.Nodes
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Maintainability", "CA1502:Avoid excessive complexity", Justification = "Factory method")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Maintainability", "CA1506:Avoid excessive class coupling", Justification = "Factory method")]
    public static class NodeFactory
    {
        /// <summary>
        /// The first matching test wins, so order matters when a source implements several of these
        /// interfaces. The broad IStatementScope and IStatement checks come last so that the
        /// specific statement kinds are matched first.
        /// </summary>
        public static TreeNodeViewModel CreateNodeForSource(IPropertyContainer source, StatementTree ownerTree)
        {
            var routine = source as IRoutine;
            if (routine != null)
            {
                return new RoutineTreeNode(routine, ownerTree);
            }

            var ifStatement = source as ILanviTixIfStatement;
            if (ifStatement != null)
            {
                return new IfStatementTreeNode(ifStatement, ownerTree);
            }

            var pathStatement = source as IPathStatement;
            if (pathStatement != null)
            {
                return new PathStatementTreeNode(pathStatement, ownerTree);
            }

            var positionStatement = source as IPositionStatement;
            if (positionStatement != null)
            {
                return new PositionStatementTreeNode(positionStatement, ownerTree);
            }

            var schemaPositionFrame = source as ISchemaPositionFrame;
            if (schemaPositionFrame != null)
            {
                return new SchemaPositionFrameTreeNode(schemaPositionFrame, ownerTree);
            }

            var switchStatement = source as ISwitchCaseStatement;
            if (switchStatement != null)
            {
                return new SwitchStatementTreeNode(switchStatement, ownerTree);
            }

            var scope = source as IStatementScope;
            if (scope != null)
            {
                return new ScopeTreeNode(scope, false, ownerTree);
            }

            var statement = source as IStatement;
            if (statement != null)
            {
                return new StatementTreeNode(statement, ownerTree);
            }

            // A null source fails every 'as' test and lands here. The null-conditional GetType
            // then leaves the type name in the message empty instead of throwing a
            // NullReferenceException.
            throw new InvalidOperationException($"Unknown source of type {source?.GetType()}.");
        }

        /// <summary>
        /// Returns the base TreeNode type: an IProgram gets a GlobalDataTreeNode and an
        /// IPositionFrame gets a PositionFrameTreeNode.
        /// </summary>
        internal static TelveVo.UX.Shared.TreeNode CreateDataNodeForSource(object source, StatementTree ownerTree)
        {
            var program = source as IProgram;
            if (program != null)
            {
                return new GlobalDataTreeNode(program, ownerTree);
            }

            var position = source as IPositionFrame;
            if (position != null)
            {
                return new PositionFrameTreeNode(position, ownerTree);
            }

            throw new InvalidOperationException($"Unknown source of type {source?.GetType()}.");
        }
    }
}
