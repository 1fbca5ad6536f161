using System;
using System.Diagnostics.CodeAnalysis;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.ProgrammingCore.Tree;

namespace LanviTix.Programming.Editor.Ui.TreeExtensions
{
    /// <summary>
    /// Adds a line-span label to every node whose source is a property container; it keeps no
    /// per-node state, so RemoveNode has nothing to undo.
    /// </summary>
    internal class LineSpanTreeExtension : ITreeExtension, IDisposable
    {
        private bool disposed;

        #region Tree extension

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Priority 35 places this extension relative to interpreter state at 10, motion time at 20
        /// and timers at 25.
        /// </summary>
        public int Priority => 35;

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "This method is called internally, so it knows the argument will never be null.")]
        public void AddNode(ITreeExtensionContext context)
        {
            if (context.Node.Source is TelveVo.Create3D.IPropertyContainer container)
            {
                context.AddContent(new LineSpanContent(container));
            }
        }

        public void RemoveNode(IExtensibleNode node)
        {
        }

        #endregion

        #region Implementation

        /// <summary>
        /// This method is called from the IDisposable.Dispose.
        /// When disposing == false, all unmanaged resources should be released but not managed ones.
        /// And when (disposing == true), all resources can be released.
        /// </summary>
        /// <param name="disposing">Specifies whether managed objects should be disposed.</param>
        protected virtual void Dispose(bool disposing)
        {
            // ReSharper disable once UseIsOperator.2
            if (!disposed && disposing)
            {
            }

            disposed = true;
        }

        #endregion
    }
}
