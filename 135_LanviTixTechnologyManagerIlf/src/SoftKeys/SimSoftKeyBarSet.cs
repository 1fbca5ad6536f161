/*
 * Represents one soft-key bar set, holding a cache of SimSoftKeyBar instances keyed by bar id. It
 * also keeps the dependencies each new bar is built with: the current-bar context, the technology
 * handler manager and the editor environment. FireSoftKeyClicked republishes a soft key's click as
 * this set's SoftkeyClicked event. Dispose only sets the flag read by IsDisposed and leaves the
 * bars untouched. HideAllBars has no effect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.UIFramework;
using BelneVel.Common.ApplicationServices.Interfaces.SoftKeyBar;
using BelneVel.Common.ResourceAccess;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Technology;

namespace LanviTix.TechnologyManager.Ilf.SoftKeys
{
    public class SimSoftKeyBarSet : ISoftkeyBarSet, IDisposable
    {
        private readonly IContext currentSoftKeyBarContext;
        private readonly ITechnologyHandlerManager technologyHandlerManager;
        private readonly IEditorEnvironment editorEnvironment;
        public event EventHandler<SoftkeyClickedEventArgs> SoftkeyClicked;
        private readonly Dictionary<string, ISoftkeyBar> bars = new Dictionary<string, ISoftkeyBar>();
        private bool disposed;

        public SimSoftKeyBarSet(string setId, IResourceAccessor resolver, IList<InlineFormCommand> inlineFormCommands,
            IContext currentSoftKeyBarContext, ITechnologyHandlerManager technologyHandlerManager,
            IEditorEnvironment editorEnvironment)
        {
            SetID = setId;
            StringResolver = resolver;

            this.currentSoftKeyBarContext = currentSoftKeyBarContext;
            this.technologyHandlerManager = technologyHandlerManager;
            this.editorEnvironment = editorEnvironment;
            InlineFormCommands = inlineFormCommands;
        }

        #region ISoftkeyBarSet Members

        public string SetID { get; }

        public IResourceAccessor StringResolver { get; }


        public ISoftkeyBar CreateSoftkeyBar(string barID)
        {
            if (bars.TryGetValue(barID, out var bar))
            {
                return bar;
            }

            // A bar created through this overload has 7 buttons.
            bar = new SimSoftKeyBar(barID, this, 7, currentSoftKeyBarContext, technologyHandlerManager, editorEnvironment);
            bars[barID] = bar;
            return bar;
        }

        public ISoftkeyBar CreateSoftkeyBar(string barID, int numButtons)
        {
            // An existing bar keeps its button count, so numButtons is ignored for it: a bar
            // created with 7 buttons and later requested with 10 still has 7.
            if (!bars.TryGetValue(barID, out var bar))
            {
                bar = new SimSoftKeyBar(barID, this, numButtons, currentSoftKeyBarContext, technologyHandlerManager, editorEnvironment);
                bars[barID] = bar;
            }

            return bar;
        }

        public ISoftkeyBar GetSoftkeyBar(string barID)
        {
            if (!bars.TryGetValue(barID, out var bar))
            {
                // An unknown id throws with the id as the message, unlike ContainsSoftkeyBar,
                // which returns false.
                throw new KeyNotFoundException(barID);
            }

            return bar;
        }

        public bool ContainsSoftkeyBar(string barID)
        {
            if (bars.TryGetValue(barID, out var bar))
            {
                return true;
            }

            return false;
        }

        public void RemoveSoftkeyBar(string barID)
        {
            bars.Remove(barID);
        }

        public bool IsDisposed => disposed;

        public IEnumerable<ISoftkeyBar> SoftkeyBars
        {
            get
            {
                // A snapshot is returned, so enumeration is unaffected by later CreateSoftkeyBar
                // or RemoveSoftkeyBar calls.
                return bars.Values.ToArray();
            }
        }

        public void HideAllBars()
        {
        }

        /// <summary>
        /// This holds the same list reference the provider passed in, not a copy.
        /// </summary>
        public IList<InlineFormCommand> InlineFormCommands { get; }
        #endregion

        #region Methods

        internal void FireSoftKeyClicked(SimSoftKey softKey)
        {
            // With no subscribers nothing happens. The sender is this set, and the clicked key
            // travels in the event args.
            SoftkeyClicked?.Invoke(this, new SoftkeyClickedEventArgs(softKey));
        }
        #endregion

        #region IDisposable Members

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
            }

            // The flag is set on every call, so calling Dispose again is harmless.
            disposed = true;
        }

        #endregion

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

    }
}
