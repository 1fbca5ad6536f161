namespace LanviTix.ProgrammingCore.Tree
{
    using System;
    using System.ComponentModel;
    using System.Windows;

    /// <summary>
    ///     Represent a node additional content.
    /// </summary>
    public interface IAdditionalNodeContent : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        ///     Gets the value.
        /// </summary>
        object Value { get; }

        /// <summary>
        ///     Gets the data template to use.
        /// </summary>
        /// <value>
        ///     The data template.
        /// </value>
        DataTemplate DataTemplate { get; }
    }
}
