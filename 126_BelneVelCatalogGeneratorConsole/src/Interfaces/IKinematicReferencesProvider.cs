namespace BelneVel.CatalogGeneratorConsole.Interfaces
{
    /// <summary>
    ///     The KinematicReferences provider.
    /// </summary>
    public interface IKinematicReferencesProvider
    {
        /// <summary>
        ///     The get reference.
        /// </summary>
        /// <param name="identifier">
        ///     The identifier.
        /// </param>
        /// <returns>
        ///     The <see cref="KinematicReference" /> object.
        /// </returns>
        KinematicReference GetReference(string identifier);
    }
}
