/*
 * Combines an ordered list of brush overrides into one set of four brushes: foreground,
 * background, border and selected. Each brush also has a flag saying whether any override supplied
 * it. For each brush, the first override in list order with a non-null value wins, and later
 * overrides only fill the gaps. The model listens to every override and recomputes all four
 * brushes whenever any override reports a change. Change notifications are raised only for
 * properties whose value really changed.
 */
namespace LanviTix.Programming.Editor.Ui.Nodes
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using System.Windows.Media;
    using LanviTix.ProgrammingCore.Tree;

    public class AdditionalBrushesModel : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Kept so that Dispose can detach from, and dispose, the same instances the constructor
        /// subscribed to. List order sets priority, because earlier entries win.
        /// </summary>
        private readonly IList<INodeBrushOverride> nodeBrushOverrides;

        /// <summary>
        /// Set at the end of Dispose(bool), so a second Dispose call skips the detach loop. Once it
        /// is true, Refresh ignores the overrides and resolves every brush to null.
        /// </summary>
        private bool disposed;
        private Brush foreground;
        private Brush background;
        private Brush border;
        private Brush selected;
        /// <summary>
        /// Each flag mirrors whether its brush is non-null, giving bindings a plain bool instead of
        /// a null check.
        /// </summary>
        private bool isForegroundSet;
        private bool isBackgroundSet;
        private bool isBorderSet;
        private bool isSelectedSet;

        public AdditionalBrushesModel(IList<INodeBrushOverride> nodeBrushOverrides)
        {
            // A null list becomes an empty array, so the loops in the constructor, Refresh and
            // Dispose need no null checks.
            this.nodeBrushOverrides = nodeBrushOverrides ?? Array.Empty<INodeBrushOverride>();
            foreach (INodeBrushOverride nodeBrushOverride in this.nodeBrushOverrides)
            {
                // One handler serves all overrides and ignores the sender, so any change in any
                // override triggers a full recompute.
                nodeBrushOverride.PropertyChanged += OnPropertyChanged;
            }

            // Fills the properties from the overrides' current values before the constructor
            // returns.
            Refresh();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public Brush Foreground
        {
            get { return foreground; }

            private set
            {
                // Equals(object, object) treats two nulls as equal, so a Refresh that reproduces
                // the same brush, or keeps an empty one empty, raises no event.
                if (Equals(value, foreground))
                {
                    return;
                }

                foreground = value;
                OnPropertyChanged();
            }
        }

        public bool IsForegroundSet
        {
            get { return isForegroundSet; }

            private set
            {
                if (isForegroundSet == value)
                {
                    return;
                }

                isForegroundSet = value;
                OnPropertyChanged();
            }
        }

        public Brush Background
        {
            get { return background; }

            private set
            {
                if (Equals(value, background))
                {
                    return;
                }

                background = value;
                OnPropertyChanged();
            }
        }

        public bool IsBackgroundSet
        {
            get { return isBackgroundSet; }

            private set
            {
                if (isBackgroundSet == value)
                {
                    return;
                }

                isBackgroundSet = value;
                OnPropertyChanged();
            }
        }

        public Brush Border
        {
            get { return border; }

            private set
            {
                if (Equals(value, border))
                {
                    return;
                }

                border = value;
                OnPropertyChanged();
            }
        }

        public bool IsBorderSet
        {
            get { return isBorderSet; }

            private set
            {
                if (isBorderSet == value)
                {
                    return;
                }

                isBorderSet = value;
                OnPropertyChanged();
            }
        }

        public Brush Selected
        {
            get { return selected; }

            private set
            {
                if (Equals(value, selected))
                {
                    return;
                }

                selected = value;
                OnPropertyChanged();
            }
        }

        public bool IsSelectedSet
        {
            get { return isSelectedSet; }

            private set
            {
                if (isSelectedSet == value)
                {
                    return;
                }

                isSelectedSet = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Unsubscribes from each override before disposing it, so events raised while an override
        /// is being disposed no longer reach Refresh.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed && disposing)
            {
                // Detach from all INodeBrushOverride instances and dispose them
                foreach (INodeBrushOverride nodeBrushOverride in nodeBrushOverrides)
                {
                    nodeBrushOverride.PropertyChanged -= OnPropertyChanged;
                    nodeBrushOverride.Dispose();
                }

                Refresh();
            }

            // Set even when disposing is false.
            disposed = true;
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// For example, overrides [A{Foreground=red}, B{Foreground=blue, Border=black}] give
        /// Foreground red (A comes first) and Border black (only B has one). Background and
        /// Selected become null, and their flags become false.
        /// </summary>
        private void Refresh()
        {
            Brush foregroundCandidate = null;
            Brush backgroundCandidate = null;
            Brush borderCandidate = null;
            Brush selectedCandidate = null;

            if (!disposed)
            {
                foreach (INodeBrushOverride nodeBrushOverride in nodeBrushOverrides)
                {
                    // The candidate == null check locks in the first non-null value, so later
                    // overrides cannot replace it.
                    if (foregroundCandidate == null && nodeBrushOverride.Foreground != null)
                    {
                        foregroundCandidate = nodeBrushOverride.Foreground;
                    }

                    if (backgroundCandidate == null && nodeBrushOverride.Background != null)
                    {
                        backgroundCandidate = nodeBrushOverride.Background;
                    }

                    if (borderCandidate == null && nodeBrushOverride.Border != null)
                    {
                        borderCandidate = nodeBrushOverride.Border;
                    }

                    if (selectedCandidate == null && nodeBrushOverride.Selected != null)
                    {
                        selectedCandidate = nodeBrushOverride.Selected;
                    }
                }
            }

            // Each brush is assigned before its flag, so a handler reacting to the flag already
            // sees the matching brush.
            Foreground = foregroundCandidate;
            IsForegroundSet = Foreground != null;

            Background = backgroundCandidate;
            IsBackgroundSet = Background != null;

            Border = borderCandidate;
            IsBorderSet = Border != null;

            Selected = selectedCandidate;
            IsSelectedSet = Selected != null;
        }

        /// <summary>
        /// Which property changed is not examined; any change in any override recomputes all four
        /// brushes.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Refresh();
        }
    }
}
