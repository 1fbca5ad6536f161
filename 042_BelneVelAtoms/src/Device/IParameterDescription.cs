/*
 * Declares a device parameter: up and down delays, one owned domain property, one owned signal
 * declaration and an owned list of further properties.
 */
namespace BelneVel.Atoms.Device
{
    using Syritia.ObjectStore.DomainObjects;
    using System.ComponentModel;
    using System.Drawing.Design;

    public interface IParameterDescription : INamedDomainObject, IDomainObject, INotifyPropertyChanged
    {
        /// <summary>
        /// UpDelay and DownDelay are persisted as strings rather than numeric types.
        /// </summary>
        [Persistent]
        string UpDelay { get; set; }

        [Persistent]
        string DownDelay { get; set; }

        [Composition(1, 1)]
        IDomainProperty Parameter { get; set; }

        [Composition(1, 1)]
        ISignalDeclaration Signal { get; set; }

        [Composition, Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
        IDomainObjectList<IDomainProperty> ParameterProperties { get; }

    }
}
