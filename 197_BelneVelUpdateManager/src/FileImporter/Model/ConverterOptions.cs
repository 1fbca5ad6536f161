using System.Collections.Generic;

namespace BelneVel.UpdateManager.FileImporter.Model
{
    /// <summary>
    /// Which column of an imported file holds which value of a target.
    /// </summary>
    public class ConverterOptions : IConverterOptions
    {
        public ConverterOptions(params ColumnDefinition[] columnDefinitions)
        {
            ColumnDefinitions = new List<ColumnDefinition>(columnDefinitions);
        }

        public ICollection<ColumnDefinition> ColumnDefinitions { get; }
    }
}
