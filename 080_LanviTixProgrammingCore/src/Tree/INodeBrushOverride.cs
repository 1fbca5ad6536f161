namespace LanviTix.ProgrammingCore.Tree
{
    using System;
    using System.ComponentModel;
    using System.Windows.Media;

    /// <summary>
    ///     Represent a node brush override.
    /// </summary>
    public interface INodeBrushOverride : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        ///     Gets the foreground.
        /// </summary>
        Brush Foreground { get; }

        /// <summary>
        ///     Gets the background.
        /// </summary>
        Brush Background { get; }

        /// <summary>
        ///     Gets the border.
        /// </summary>
        Brush Border { get; }

        /// <summary>
        ///     Gets the selected.
        /// </summary>
        Brush Selected { get; }
    }
}
