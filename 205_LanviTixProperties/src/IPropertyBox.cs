namespace LanviTix.Properties
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The properties of one selected object as the property box shows them; tells when the set of
    /// properties changed so the box is rebuilt.
    /// </summary>
    public interface IPropertyBox : IDisposable
    {
        event EventHandler PropertyCollectionChanged;

        IEnumerable<IPropertyDescriptor> GetProperties();
    }
}
