namespace Landalia.TechnologyCore
{
    using System.ComponentModel;

    /// <summary>
    /// An inline form: the parameters of one KRL command, its code generator and its importer.
    /// </summary>
    public interface IInlineForm : IParameterValidationContext, INotifyPropertyChanged
    {
        /// <summary>Gets the text shown for the command in the program.</summary>
        string DisplayText { get; }

        /// <summary>Gets the name of the inline form (e.g. PTP, LIN, OUT).</summary>
        string Name { get; }

        /// <summary>Gets the technology that offers the inline form.</summary>
        ITechnology Technology { get; }

        /// <summary>Takes over the values of the parameters another inline form holds under the same names.</summary>
        void ConvertFrom(IInlineForm sourceInlineForm);

        /// <summary>Gets the code generator for a language ("krl"), or null for another language.</summary>
        IInlineFormCodeGenerator GetCodeGenerator(string language);

        /// <summary>Gets the importer of the given type that reads the parameters back from code of a language.</summary>
        T GetImporter<T>(string language)
            where T : class, ILanguageImporter;
    }
}
