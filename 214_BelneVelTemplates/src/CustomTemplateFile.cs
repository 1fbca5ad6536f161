/*
 * Serves one file of a user-defined template. Its text comes from the stream factory given at
 * construction, and the placeholder $Name$ is replaced by the module name the user chose, both in
 * the default name and in the content. GetFileName builds on GetName and Extension. GetContent
 * opens a fresh stream through OpenRead on every call and disposes it when done.
 */
using System;
using System.IO;
using System.Text;
using JetBrains.Annotations;
using BelneVel.CoreUtil.IO;

namespace BelneVel.Templates
{
    public class CustomTemplateFile : ITemplateFile
    {
        #region Fields

        private readonly Func<Stream> openRead;

        #endregion

        #region Constructors and Destructors

        public CustomTemplateFile(string defaultName, string extension, [NotNull] Func<Stream> openRead)
        {
            this.openRead = openRead;
            DefaultName = defaultName;
            Extension = extension;
        }

        #endregion

        #region Public Properties

        public string DefaultName { get; private set; }

        #endregion

        #region Public Methods and Operators

        public string GetContent(string moduleName)
        {
            try
            {
                using (var stream = OpenRead())
                {
                    Encoding encoding;
                    // Every $Name$ in the text is replaced, e.g. "DEF $Name$()" with module name
                    // "Main" gives "DEF Main()".
                    return EncodedStreamReader.ReadAll(stream, Encoding.UTF8, out encoding).Replace("$Name$", moduleName);
                }
            }
            catch (IOException e)
            {
                // Only IOException is turned into TemplateSourceNotAvailableException; any other
                // exception propagates unchanged.
                throw new TemplateSourceNotAvailableException($"Error while reading source to create template {DefaultName} for file {GetFileName(moduleName)}", e);
            }
        }

        public string GetName(string moduleName)
        {
            // Without the placeholder the default name is ignored: "$Name$_cfg" with "Main" gives
            // "Main_cfg", but "cfg" gives just "Main".
            if (DefaultName.Contains("$Name$"))
            {
                return DefaultName.Replace("$Name$", moduleName);
            }

            return moduleName;
        }

        public Stream OpenRead()
        {
            return openRead();
        }

        #endregion

        #region Explicit Interface Properties

        public string Extension { get; private set; }

        #endregion

        #region Explicit Interface Methods

        public string GetFileName(string moduleName)
        {
            // Leading dots are trimmed, so both ".src" and "src" give "Main.src".
            return $"{GetName(moduleName)}.{Extension.TrimStart(new[] {'.'})}";
        }

        #endregion
    }
}
