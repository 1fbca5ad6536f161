/*
 * Options for data conversion, holding a mutable collection of column definitions.
 */
using System.Collections.Generic;

namespace BelneVel.UpdateManager.FileImporter.Model
{
    public interface IConverterOptions
    {
        ICollection<ColumnDefinition> ColumnDefinitions { get; }
    }
}
