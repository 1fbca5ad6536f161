namespace Landalia.TechnologyCore
{
    using System.ComponentModel;

    /// <summary>
    /// An attribute of a parameter (visibility, range, allowed values ...); it tells when it changes.
    /// </summary>
    public interface IParameterAttribute : INotifyPropertyChanged
    {
        /// <summary>Gets or sets the parameter the attribute belongs to.</summary>
        ICommandParameter Parameter { get; set; }

        /// <summary>Called before the attribute is taken from its parameter.</summary>
        void BeforeRemovingFromParameter();
    }
}
