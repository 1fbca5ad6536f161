/*
 * Compiles macro source text into an in-memory assembly and returns an instance of its macro class
 * as the requested interface. Compile first wraps the code. A namespace template read from an
 * embedded resource receives either the code itself, when it already declares a class, or a class
 * template filled with the target interface name and the code. The result is compiled against a
 * fixed reference list. All compiler errors are gathered into one MacroCompilerException, and
 * otherwise the type BelneVel.Editors.Krl.Macro is instantiated.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Microsoft.CSharp;

namespace BelneVel.Editors.Common.Snippets.Macros
{
    /// <summary>
    /// Kompilert Makros von den Typen <see cref="ISnippetMacro"/> oder <see cref="IConversionMacro"/>.
    /// </summary>
    internal class MacroCompiler
    {
        #region Fields (1)

        /// <summary>
        /// Every compilation references all of these, so macro code can use WPF, AvalonEdit and the
        /// editor's own assemblies.
        /// </summary>
        private readonly string[] references =
                    {
                        "mscorlib.dll",
                        "System.dll",
                        "System.Core.dll",
                        "System.Data.dll",
                        "System.Data.DataSetExtensions.dll",
                        "System.Xml.dll",
                        "System.Xml.Linq.dll",
                        "C:\\Program Files (x86)\\Reference Assemblies\\Microsoft\\Framework\\.NETFramework\\v4.6.1\\WindowsBase.dll",
                        "C:\\Program Files (x86)\\Reference Assemblies\\Microsoft\\Framework\\.NETFramework\\v4.6.1\\PresentationFramework.dll",
                        "C:\\Program Files (x86)\\Reference Assemblies\\Microsoft\\Framework\\.NETFramework\\v4.6.1\\PresentationCore.dll",
                        "C:\\Program Files (x86)\\Reference Assemblies\\Microsoft\\Framework\\.NETFramework\\v4.6.1\\System.Xaml.dll",
                        "ICSharpCode.AvalonEdit.dll",                        
                        "BelneVel.Editors.dll",
                        "BelneVel.Krl2.dll"
                    };

        #endregion Fields

        #region Methods (4)

        // Public Methods (1) 

        public T Compile<T>(string code) where T : class
        {
            string namespaceTemplate = GetNamespaceTemplate();
            string classTemplate = this.GetClassTemplate<T>(code);

            // {class} is the only placeholder replaced in the namespace template.
            code = namespaceTemplate.Replace("{class}", classTemplate);

            var provider = new CSharpCodeProvider(new Dictionary<string, string>() { { "CompilerVersion", "v4.0" } });
            var parameters = new CompilerParameters { GenerateInMemory = true };
            CompilerResults results;

            foreach (string reference in this.references)
            {
                parameters.ReferencedAssemblies.Add(reference);
            }
            results = provider.CompileAssemblyFromSource(parameters, code);

            if (results.Errors.HasErrors)
            {
                StringBuilder sb = new StringBuilder();

                foreach (CompilerError error in results.Errors)
                {
                    // Adds one line per error, e.g. "Error (CS1002): ; expected". Only HasErrors
                    // stops the compile, so warnings alone let it proceed.
                    sb.AppendLine("Error (" + error.ErrorNumber + "): " + error.ErrorText);
                }
                throw new MacroCompilerException(sb.ToString());
            }            

            // The wrapped code must declare BelneVel.Editors.Krl.Macro with a public parameterless
            // constructor. An instance that does not implement T comes back as null.
            return Activator.CreateInstance(results.CompiledAssembly.GetType("BelneVel.Editors.Krl.Macro")) as T;
        }

        // Private Methods (3) 

        private static string GetFileTemplate(string templateName)
        {
            // The resource name is this namespace plus the template file name. A missing resource
            // yields null.
            using (Stream s = typeof(MacroCompiler).Assembly.GetManifestResourceStream("BelneVel.Editors.Common.Snippets.Macros." + templateName))
            {                
                if (s == null)
                {
                    return null;
                }
                using (StreamReader sr = new StreamReader(s))
                {
                    return sr.ReadToEnd();
                }
            }
        }

        private static string GetNamespaceTemplate()
        {
            return GetFileTemplate("namespace.template");
        }

        private string GetClassTemplate<T>(string code)
        {
            // Any code containing " class " is taken as a full class declaration and skips the
            // class template, so that code must itself declare the Macro type.
            if (code.TrimStart().Contains(" class "))
            {
                return code;
            }
            // For Compile<ISnippetMacro>, {type} becomes "ISnippetMacro" (the simple name, without
            // namespace) and {method} becomes the whole code.
            return GetFileTemplate("class.template").Replace("{type}", typeof(T).Name).Replace("{method}", code);
        }

        #endregion Methods
    }
}
