/*
 * Serves one file of a module template whose output file is always named after the module.
 * GetContent reads the file through the stream factory, passing Encoding.Default for KRL
 * extensions and UTF-8 otherwise to EncodedStreamReader.ReadAll. SetModuleName then rewrites the
 * name in the first match of KrlRegex.DefLine.
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using JetBrains.Annotations;
using BelneVel.CoreUtil.IO;
using BelneVel.Krl2;

namespace BelneVel.Templates
{
    public class ModuleTemplateFile : ITemplateFile
    {
        #region Fields

        private readonly Func<Stream> openRead;

        #endregion

        #region Public Methods and Operators

        [NotNull]
        [ContractAnnotation("srcDatFileContent: null => halt; newName: null => halt")]
        public static string SetModuleName([NotNull] string srcDatFileContent, [NotNull] string newName)
        {
            var match = KrlRegex.DefLine.Match(srcDatFileContent);
            var fileContent = srcDatFileContent;

            if (match.Success)
            {
                var nameGroup = match.Groups["Name"];
                if(String.Equals(nameGroup.Value, newName, StringComparison.InvariantCultureIgnoreCase))
                {
                    return srcDatFileContent;
                }
                fileContent = srcDatFileContent.Remove(nameGroup.Index, nameGroup.Length);
                fileContent = fileContent.Insert(nameGroup.Index, newName);
            }

            return fileContent;
        }

        #endregion

        #region Constructors and Destructors

        public ModuleTemplateFile(string defaultName, string extension, [NotNull] Func<Stream> openRead)
        {
            this.openRead = openRead;
            DefaultName = defaultName;
            Extension = extension;
        }

        #endregion

        #region Public Properties

        public string DefaultName { get; private set; }

        #endregion

        #region Explicit Interface Methods

        public string GetContent(string moduleName)
        {
            // A new stream is opened and disposed on each call; read errors are not wrapped here.
            using (var stream = OpenRead())
            {
                Encoding encoding;
                var encodingToUse = KrlExtensions.IsKrlFile(Extension) ? Encoding.Default : Encoding.UTF8;
                var srcFileContent = EncodedStreamReader.ReadAll(stream, encodingToUse, out encoding);
                return SetModuleName(srcFileContent, moduleName);
            }
        }

        /// <summary>
        /// DefaultName plays no part; the user's name is always used, so "Main" with ".dat" gives
        /// "Main.dat".
        /// </summary>
        public string GetName(string moduleName)
        {
            return moduleName;
        }

        #endregion

        #region Explicit Interface Properties

        public string Extension { get; private set; }

        #endregion

        #region Explicit Interface Methods

        public Stream OpenRead()
        {
            return openRead();
        }

        public string GetFileName(string moduleName)
        {
            return $"{GetName(moduleName)}.{Extension.TrimStart(new[] {'.'})}";
        }

        #endregion
    }
}
