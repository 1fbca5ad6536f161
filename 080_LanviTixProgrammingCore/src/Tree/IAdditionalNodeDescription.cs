namespace LanviTix.ProgrammingCore.Tree
{
    using System;
    using System.ComponentModel;

    /// <summary>
    ///     Represent a node additional description.
    /// </summary>
    public interface IAdditionalNodeDescription : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        ///     Gets the description.
        /// </summary>
        string Description { get; }
    }
}
