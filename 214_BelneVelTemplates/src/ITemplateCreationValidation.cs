namespace BelneVel.Templates
{
    /// <summary>
    /// Tells whether a template's files and module name are still free at the insertion target.
    /// </summary>
    public interface ITemplateCreationValidation
    {
        bool CanCreateFile(string filePath);

        bool CanInsertKrlModuleWithName(string name);
    }
}
