using System.IO;

namespace BelneVel.Templates
{
    /// <summary>
    /// One file of a template.
    /// </summary>
    public interface ITemplateFile
    {
        string Extension { get; }

        string GetContent(string moduleName);

        string GetFileName(string moduleName);

        string GetName(string moduleName);

        Stream OpenRead();
    }
}
