/*
 * Holds the values of a multi-text box as a settable list of objects.
 */
namespace LanviTix.Properties
{
    using System.Collections.Generic;

    public interface IMultiTextBoxData
    {
        IList<object> Values { get; set; }
    }
}
