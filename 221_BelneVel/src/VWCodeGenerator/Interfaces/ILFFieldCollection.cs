using System.Collections.Generic;

namespace BelneVel.VWCodeGenerator.Interfaces
{
    /// <summary>
    /// The fields of an inline form, in the order the form numbers them.
    /// </summary>
    public class ILFFieldCollection : List<IBaseIlfElement>
    {
    }
}
