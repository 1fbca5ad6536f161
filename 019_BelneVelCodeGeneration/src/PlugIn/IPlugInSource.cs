namespace BelneVel.CodeGeneration.PlugIn
{
    using System.Collections.Generic;

    /// <summary>
    /// Schnittstelle f黵 PlugIns.
    /// </summary>
    public interface IPlugInSource
    {
        /// <summary>
        /// Gets der generische Transformationsroute-PlugIn-Src-Schnittstelle
        /// Liefert eine Menge zur黐k, deren Elemente eine spezielle Import-Schnittstelle IImportStrategy,
        /// wie sie die Mengenelemente des Mengenarguments model des Methodenaufrufs IImportStrategy.Import erwarten, zuruckliefern.
        /// </summary>
        /// <typeparam name="T">Eingabetyp</typeparam>
        /// <returns>Menge der Transformersystemeinheiten</returns>
        IList<ITransformer<T, IPlatformModel>> GetTransformer<T>();

        /// <summary>
        /// Gets the platform model
        /// </summary>
        IPlatformModel Model { get; }

        /// <summary>
        /// Gets the Postprocessors
        /// </summary>
        IList<IPostProcessor<IPlatformModel>> PostProcessors { get; }

        /// <summary>
        /// Gets or sets the profile containing project independent data
        /// </summary>
        ITransformationProfile Profile { get; set; }
    }
}
