/*
 * Builds a placeholder child node that sits under a statement node and can be neither removed nor
 * cloned. The constructor gives the base node a source taken from the parent's source. When that
 * source is an IStatementScope, it is wrapped in PassThroughStatementScope, which forwards every
 * member to the wrapped scope except Name; otherwise the source is null. Data is refused while the
 * owning tree is read-only. The context menu is suppressed while the parent is a
 * PathStatementTreeNode that is not yet initialized.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using TelveVo.Create3D;
using TelveVo.UX.Shared;
using System.Windows;
using System.Windows.Controls;

namespace LanviTix.Programming.Editor.Ui.Nodes
{
    internal class MarkerTreeNode : TreeNodeViewModel
    {
        /// <summary>
        /// The parent must be non-null, because both GetSource and parent.Owner read from it. The
        /// marker joins the parent's owning tree, and its Source is a new wrapper object rather
        /// than the parent's own source instance.
        /// </summary>
        [SuppressMessage("Maintainability", "CA1506:Avoid excessive class coupling", Justification = "There is no other way to get the statements reference")]
        public MarkerTreeNode(TreeNodeViewModel parent)
            : base(GetSource(parent), parent.Owner)
        { }

        public override bool IsMarker => true;

        /// <summary>
        /// Removal and cloning are always refused, whatever source the marker wraps.
        /// </summary>
        public override bool IsRemovable => false;

        public override bool IsCloneable => false;

        /// <summary>
        /// Refuses data while the owning tree is read-only; otherwise the base class decides, given
        /// the same data and position.
        /// </summary>
        public override bool CanAcceptData(IDataObject data, int position = -1)
        {
            return !Owner.IsReadOnly && base.CanAcceptData(data, position);
        }

        /// <summary>
        /// The base handler runs first, and the parent check below applies only if the base left
        /// the event unhandled.
        /// </summary>
        public override void OnContextMenuOpening(ContextMenuEventArgs e)
        {
            base.OnContextMenuOpening(e);
            if (e.Handled)
            {
                return;
            }

            // Under a PathStatementTreeNode whose IsInitialized is false, marking the event
            // handled keeps the marker's menu from opening. Under any other parent, or once the
            // parent is initialized, the event stays as the base left it.
            var psts = Parent as PathStatementTreeNode;
            if (psts != null && psts.IsInitialized == false)
            {
                e.Handled = true;
                return;
            }
        }

        /// <summary>
        /// Returns a new pass-through wrapper when the parent's Source is an IStatementScope, and
        /// null for any other source, including a null one.
        /// </summary>
        private static INamed GetSource(TreeNodeViewModel parent)
        {
            var sourceAsStatement = parent.Source as IStatementScope;
            if (sourceAsStatement != null)
            {
                return new PassThroughStatementScope(sourceAsStatement);
            }

            return null;
        }

        /// <summary>
        /// Each IStatementScope, IInterpolatable, IWrapper, IApiType and IDisposable member is
        /// implemented explicitly and calls the same member on the wrapped object; Name is the only
        /// state of its own.
        /// </summary>
        private class PassThroughStatementScope : IStatementScope
        {
            private readonly IStatementScope originalStatement;
            /// <summary>
            /// Holds the same object as originalStatement, viewed as IWrapper so that the IWrapper
            /// members can be forwarded.
            /// </summary>
            private readonly IWrapper originalWrapper;
            /// <summary>
            /// A lock private to each wrapper; every add and remove accessor holds it while
            /// changing the subscription on the wrapped object.
            /// </summary>
            private readonly object objectLock;

            public PassThroughStatementScope(IStatementScope originalStatement)
            {
                objectLock = new object();
                this.originalStatement = originalStatement;
                originalWrapper = originalStatement;
            }

            /// <summary>
            /// Handlers are attached to the wrapped scope itself, so that object invokes them, and
            /// they stay attached until removed through this wrapper or on the original.
            /// </summary>
            event EventHandler<StatementAddedEventArgs> IStatementScope.StatementAdded
            {
                add
                {
                    lock (objectLock)
                    {
                        originalStatement.StatementAdded += value;
                    }
                }

                remove
                {
                    lock (objectLock)
                    {
                        originalStatement.StatementAdded -= value;
                    }
                }
            }

            event EventHandler<StatementRemovingEventArgs> IStatementScope.StatementRemoving
            {
                add
                {
                    lock (objectLock)
                    {
                        originalStatement.StatementRemoving += value;
                    }
                }

                remove
                {
                    lock (objectLock)
                    {
                        originalStatement.StatementRemoving -= value;
                    }
                }
            }

            event EventHandler<StatementRemovedEventArgs> IStatementScope.StatementRemoved
            {
                add
                {
                    lock (objectLock)
                    {
                        originalStatement.StatementRemoved += value;
                    }
                }

                remove
                {
                    lock (objectLock)
                    {
                        originalStatement.StatementRemoved -= value;
                    }
                }
            }

            event EventHandler<StatementMovedEventArgs> IStatementScope.StatementMoved
            {
                add
                {
                    lock (objectLock)
                    {
                        originalStatement.StatementMoved += value;
                    }
                }

                remove
                {
                    lock (objectLock)
                    {
                        originalStatement.StatementMoved -= value;
                    }
                }
            }

            event EventHandler<ScopeExecutedEventArgs> IStatementScope.ScopeExecuted
            {
                add
                {
                    lock (objectLock)
                    {
                        originalStatement.ScopeExecuted += value;
                    }
                }

                remove
                {
                    lock (objectLock)
                    {
                        originalStatement.ScopeExecuted -= value;
                    }
                }
            }

            event EventHandler IWrapper.ObjectInvalidated
            {
                add
                {
                    lock (objectLock)
                    {
                        originalWrapper.ObjectInvalidated += value;
                    }
                }

                remove
                {
                    lock (objectLock)
                    {
                        originalWrapper.ObjectInvalidated -= value;
                    }
                }
            }

            /// <summary>
            /// Stored locally: setting Name here leaves the wrapped scope's name untouched, and
            /// reading it returns null until something sets it.
            /// </summary>
            public string Name { get; set; }

            System.Collections.ObjectModel.ReadOnlyCollection<IStatement> IStatementScope.Statements => originalStatement.Statements;

            IStatement IStatementScope.ParentStatement => originalStatement.ParentStatement;

            int IStatementScope.StatementCount => originalStatement.StatementCount;

            IntPtr IStatementScope.ScopePtr => originalStatement.ScopePtr;

            Type IApiType.ApiType => originalStatement.ApiType;

            /// <summary>
            /// Adding, inserting, moving or deleting statements through the wrapper changes the
            /// wrapped scope itself; the wrapper keeps no statement list of its own.
            /// </summary>
            T IStatementScope.AddStatement<T>() => originalStatement.AddStatement<T>();

            T IStatementScope.AddStatement<T>(int index) => originalStatement.AddStatement<T>(index);

            IStatement IStatementScope.AddStatement(Type typeOfStatement, bool isRestored) => originalStatement.AddStatement(typeOfStatement, isRestored);

            IStatement IStatementScope.AddStatement(IStatement basedOn, bool cloneContent) => originalStatement.AddStatement(basedOn, cloneContent);

            IStatement IStatementScope.AddStatementBegin(Type typeOfStatement) => originalStatement.AddStatementBegin(typeOfStatement);

            void IStatementScope.AddStatementEnd(IStatement statement) => originalStatement.AddStatementEnd(statement);

            void IStatementScope.Clear() => originalStatement.Clear();

            void IStatementScope.DeleteStatement(IStatement statement) => originalStatement.DeleteStatement(statement);

            void IInterpolatable.EndInterpolation()
            {
                originalStatement.EndInterpolation();
            }

            IStatement IStatementScope.GetStatement(int index) => originalStatement.GetStatement(index);

            void IStatementScope.InsertStatement(IStatement statement, int index) => originalStatement.InsertStatement(statement, index);

            /// <summary>
            /// The ref target is passed straight through, so whatever the wrapped scope assigns to
            /// it reaches the caller.
            /// </summary>
            void IInterpolatable.Interpolate(double length, ref IMotionTarget target)
            {
                originalStatement.Interpolate(length, ref target);
            }

            void IStatementScope.MoveStatement(IStatement statement, int index) => originalStatement.MoveStatement(statement, index);

            double IInterpolatable.StartInterpolation(IMotionTarget from) => originalStatement.StartInterpolation(from);

            IntPtr IWrapper.Pointer => originalWrapper.Pointer;

            bool IWrapper.IsValid => originalWrapper.IsValid;

            /// <summary>
            /// Disposing the wrapper disposes the wrapped object, not just this wrapper.
            /// </summary>
            void IDisposable.Dispose() => originalWrapper.Dispose();

            /// <summary>
            /// Equals answers as the wrapped statement's Equals would for the same argument, and
            /// the wrapper hashes and prints exactly as that statement does.
            /// </summary>
            public override bool Equals(object obj) => originalStatement.Equals(obj);

            public override int GetHashCode() => originalStatement.GetHashCode();

            public override string ToString() => originalStatement.ToString();
        }
    }
}
