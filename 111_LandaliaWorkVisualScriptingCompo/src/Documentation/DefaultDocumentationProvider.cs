/*
 * Supplies the scripting documentation set. It yields a fixed list of markdown pages and one image
 * embedded in this assembly, then files found in the manifest resources of extension assemblies.
 * Extension files are discovered lazily: every type in each assembly reported by the extension
 * manager is walked, and its EmbeddedDocumentationAttribute entries are read. A resource name
 * matches an entry either by a case-insensitive exact comparison or by a regex built from the
 * entry's pattern. Priorities of extension files are raised to at least 1000.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using JetBrains.Annotations;
using Landalia.Logging;
using Landalia.WorkVisual.Scripting;
using Landalia.WorkVisual.Scripting.Documentation;

namespace Landalia.WorkVisual.ScriptingComponent.Documentation
{
    public class DefaultDocumentationProvider : IScriptingDocumentationProvider
    {
        /// <summary>
        /// Source of the extension assemblies scanned for attribute-declared documentation; the
        /// constructor rejects null.
        /// </summary>
        private readonly IScriptingExtensionManager extensionManager;
        private readonly ILogger logger = LoggerFactory.GetLogger<DefaultDocumentationProvider>();

        public DefaultDocumentationProvider([NotNull] IScriptingExtensionManager extensionManager)
        {
            if (extensionManager == null)
            {
                throw new ArgumentNullException(nameof(extensionManager));
            }
            this.extensionManager = extensionManager;
        }

        /// <summary>
        /// Lazy iterator: entries are created only as the caller enumerates. Extension assemblies
        /// are scanned only after the image has been yielded, so a caller that stops early never
        /// triggers reflection over extensions.
        /// </summary>
        public IEnumerable<IDocumentationFile> GetDocumentations()
        {
            yield return MarkDown("introduction.md", -1);
            yield return MarkDown("scriptrunner.md", 30);
            yield return MarkDown("scriptrunner2.md", 32);
            yield return MarkDown("vscode.md", 40);
            yield return MarkDown("extendingScripting.md", 50);
            yield return MarkDown("debugging.md", 55);
            yield return MarkDown("usertexts.md", 1100);
            yield return MarkDown("markdown.md", int.MaxValue - 1000);
            // No Priority is set here, so the image keeps whatever default
            // EmbeddedDocumentationFile assigns.
            yield return Image("wvsr.help.png");
            foreach (EmbeddedDocumentationFile documentationFile in GetDocumentationsFromExtensions())
            {
                yield return documentationFile;
            }
        }

        /// <summary>
        /// Passing true also includes attributes inherited from base types. One file is yielded per
        /// matching resource per attribute, so a resource matched by two attributes on the same
        /// type appears twice.
        /// </summary>
        protected virtual IEnumerable<EmbeddedDocumentationFile> GetDocumentationFileFromAttribute(Type extensionType)
        {
            IEnumerable<EmbeddedDocumentationAttribute> attributes = extensionType
                .GetCustomAttributes(typeof(EmbeddedDocumentationAttribute), true)
                .OfType<EmbeddedDocumentationAttribute>();
            foreach (EmbeddedDocumentationAttribute documentationAttribute in attributes)
            {
                int priority = EnsureCorrectPriority(documentationAttribute);
                // Candidate names come only from the extension type's own assembly and are re-read
                // for each attribute.
                string[] resourceNames = extensionType.Assembly.GetManifestResourceNames().ToArray();
                // Null when the pattern is not valid regex, in which case only the exact-name test
                // below can match.
                Regex pattern = CreatePattern(documentationAttribute.Pattern);
                logger.Trace("Searching documentation files for type " + extensionType.FullName + " with pattern " + documentationAttribute.Pattern + ".");
                foreach (string resourceName in resourceNames)
                {
                    bool isMatch = false;
                    // The exact comparison runs first, so a plain resource name still works when
                    // it does not compile as a regex.
                    if (resourceName.Equals(documentationAttribute.Pattern, StringComparison.InvariantCultureIgnoreCase))
                    {
                        logger.Trace("Found exact match " + resourceName + ".");
                        isMatch = true;
                    }
                    // IsMatch is unanchored, so the pattern may match anywhere inside the resource
                    // name; for example, "md" matches any name containing those letters.
                    if (!isMatch && pattern != null && pattern.IsMatch(resourceName))
                    {
                        logger.Trace("Pattern matched " + resourceName + ".");
                        isMatch = true;
                    }
                    if (isMatch)
                    {
                        yield return new EmbeddedDocumentationFile(GetFileName(resourceName), resourceName, extensionType.Assembly)
                        {
                            Priority = priority
                        };
                    }
                    else
                    {
                        logger.Trace("Resource with name '" + resourceName + "' does ot match pattern '" + documentationAttribute.Pattern + "'.");
                    }
                }
            }
        }

        /// <summary>
        /// Maps the attribute priority to 1000 or above: a negative value is made positive, then
        /// anything below 1000 is shifted up by 1000. For example, -5 becomes 5 and then 1005, 30
        /// becomes 1030, and 2500 stays 2500.
        /// </summary>
        private static int EnsureCorrectPriority(EmbeddedDocumentationAttribute documentationAttribute)
        {
            int priority = documentationAttribute.Priority;
            if (priority < 0)
            {
                priority *= -1;
            }
            if (priority < 1000)
            {
                return priority + 1000;
            }
            return priority;
        }

        private Regex CreatePattern(string pattern)
        {
            try
            {
                // IgnoreCase mirrors the case-insensitive exact comparison in the caller.
                return new Regex(pattern, RegexOptions.IgnoreCase | RegexOptions.Compiled);
            }
            catch (Exception exception)
            {
                // The failure is logged at debug level and swallowed, so a bad pattern does not
                // stop documentation collection.
                logger.Debug("Error while creating regex pattern for embedded documentation. Only exact match of '" + pattern + "' will be used.", exception);
                return null;
            }
        }

        private IEnumerable<EmbeddedDocumentationFile> GetDocumentationsFromExtensions()
        {
            foreach (Assembly assembly in extensionManager.GetExtensionAssemblies())
            {
                // Every type in the assembly is inspected, not just extension entry points.
                foreach (Type type in assembly.GetTypes())
                {
                    foreach (EmbeddedDocumentationFile documentationFile in GetDocumentationFileFromAttribute(type))
                    {
                        logger.Trace("Adding documentation file " + documentationFile.FileName);
                        yield return documentationFile;
                    }
                }
            }
        }

        private string GetFileName(string embeddedResourceName)
        {
            // Resource names are dot-separated, so one without slashes comes back unchanged as the
            // display file name.
            return Path.GetFileName(embeddedResourceName);
        }

        private EmbeddedDocumentationFile Image(string name)
        {
            // Images sit under an Images segment of the embedded resource path and get no explicit
            // priority.
            string resourceName = "Landalia.WorkVisual.ScriptingComponent.Documentation.DocumentationFiles.Images." + name;
            return new EmbeddedDocumentationFile(name, resourceName, typeof(DefaultDocumentationProvider).Assembly);
        }

        private EmbeddedDocumentationFile MarkDown(string name, int priority)
        {
            // The same name serves as the display file name and as the suffix of the embedded
            // resource path.
            string resourceName = "Landalia.WorkVisual.ScriptingComponent.Documentation.DocumentationFiles." + name;
            return new EmbeddedDocumentationFile(name, resourceName, typeof(DefaultDocumentationProvider).Assembly)
            {
                Priority = priority
            };
        }
    }
}
