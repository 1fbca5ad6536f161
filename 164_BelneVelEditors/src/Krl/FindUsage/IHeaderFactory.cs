namespace BelneVel.Editors.Krl.FindUsage
{
    /// <summary>
    /// Defines a service that is responsible for creating header objects of a list view
    /// which is used in the find usage panel.
    /// </summary>
    public interface IHeaderFactory
    {
        /// <summary>
        /// Builds the list header for a set of usage results.
        /// </summary>
        object CreateHeader(IFindUsagesResult result);
    }
}
