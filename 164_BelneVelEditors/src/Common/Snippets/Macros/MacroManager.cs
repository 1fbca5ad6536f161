/*
 * Resolves snippet macro descriptions to runnable code and runs them. A description's MacroContent
 * is looked up first in a fixed table of built-in names, then as a type name via reflection. For
 * snippet macros an unresolved name is compiled as C# source; for conversions it is compiled as a
 * Convert method, and if that fails the conversion lower-cases. Activation and snippet macros are
 * created fresh on each call, run against the editor and disposed afterwards. Any exception is
 * shown as an error message in the text area rather than propagated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using ICSharpCode.AvalonEdit.Editing;
using ICSharpCode.AvalonEdit.Snippets;
using BelneVel.Editors.Common.ContextActions;

namespace BelneVel.Editors.Common.Snippets.Macros
{
    using Snippet = ICSharpCode.AvalonEdit.Snippets.Snippet;
    /// <summary>
    /// Manager of the macro life cycle.
    /// </summary>
    public class MacroManager : IMacroManager
    {
        #region Fields (2)

        /// <summary>
        /// Maps short macro names used in snippets to their implementing types. The static
        /// constructor fills it once, it is only read afterwards, and its keys are case-sensitive.
        /// </summary>
        private static readonly Dictionary<string, Type> BuildInMacros;
        /// <summary>
        /// Matches a parameter written as $name$ containing only word characters. "$$" also matches
        /// and yields an empty parameter.
        /// </summary>
        private static readonly Regex ParameterRegex;

        #endregion Fields

        #region Constructors (1)

        static MacroManager()
        {
            ParameterRegex = new Regex(@"\$\w*\$");
            BuildInMacros = new Dictionary<string, Type>();
            BuildInMacros["SuggestVariable"] = typeof(SuggestVariableMacro);
            BuildInMacros["SuggestEnumVariable"] = typeof(SuggestEnumVariableMacro);
            BuildInMacros["SuggestType"] = typeof(SuggestTypeMacro);
            BuildInMacros["Debug"] = typeof(DebugMacro);
            BuildInMacros["SuggestArgumentModifier"] = typeof(SuggestArgumentModifierMacro);
            BuildInMacros["CreateArrayInit"] = typeof(BelneVel.Editors.Krl.CreateArrayInitMacro);
            BuildInMacros["CreateSptpData"] = typeof(BelneVel.Editors.Krl.CreatePtpData);
        }

        #endregion Constructors

        #region Methods (11)

        // Public Methods (3) 
        /// <summary>
        /// Execute the macro.
        /// </summary>
        /// <param name="textArea">Instance of <see cref="TextArea"/> class.</param>
        /// <param name="activeElement">Instance of <see cref="IActiveElement"/> class.</param>
        /// <param name="macroDescription">Instance of <see cref="MacroDescription"/> class.</param>
        public static void ExecuteMacro(TextArea textArea, IActiveElement activeElement, MacroDescription macroDescription)
        {
            // The full content is passed here; GetMacroType strips any "($" parameter list, so
            // "CreateArrayInit($size$)" resolves to the built-in CreateArrayInit type.
            Type type = GetMacroType(macroDescription.MacroContent);
            if (type == null)
            {
                InsightMessage.ShowError(textArea, "Macro " + macroDescription.MacroContent + " not found");
                return;
            }
            IActivationMacro macro = null;
            try
            {
                // Returns null when the type does not implement IActivationMacro; in that case
                // nothing runs and no message is shown.
                macro = CreateMacroInstance(type);
                if (macro != null)
                {
                    if (macro is IMacroParameters parameters)
                    {
                        // Parameters are read from the whole content, so
                        // "CreateArrayInit($size$,$name$)" passes ["size", "name"]. They are set
                        // before Execute so the macro can use them.
                        parameters.Parameter(ParseParameters(macroDescription.MacroContent));
                    }
                    macro.Execute(textArea, activeElement);
                }
            }
            catch (Exception ex)
            {
                InsightMessage.ShowError(textArea, ex.Message);
            }
            finally
            {
                // Runs whether Execute succeeded, threw or never ran. Dispose ignores a null
                // macro.
                Dispose(macro);
            }
        }

        public static Func<string, string> GetConversion(MacroDescription conversionMacro)
        {
            // A "string." prefix, matched ignoring case, selects a parameterless public method of
            // System.String instead of a macro type.
            if (conversionMacro.MacroContent.StartsWith("string.", StringComparison.InvariantCultureIgnoreCase))
            {
                // Removes the 7 characters of "string.", so "String.ToUpper" leaves "ToUpper". The
                // remaining name is then compared case-sensitively.
                string stringMethod = conversionMacro.MacroContent.Remove(0, 7);
                MethodInfo methodInfo = typeof(string).GetMethods().FirstOrDefault(m => m.Name.Equals(stringMethod) && m.GetParameters().Length == 0);
                if (methodInfo != null)
                {
                    // Invokes the method by reflection on each input. A result that is not a
                    // string comes back as null.
                    return s => methodInfo.Invoke(s, null) as string;
                }
                // An unknown string method name gives an identity conversion rather than an error.
                return s => s;
            }
            
            // Next, a built-in name or a type name implementing IConversionMacro supplies the
            // conversion. The returned delegate keeps that instance alive, and it is not disposed
            // here.
            Type type = GetMacroType(conversionMacro.MacroContent);
            if (type != null)
            {
                try
                {
                    IConversionMacro macro = CreateConversionMacroInstance(type);
                    if (macro != null)
                    {
                        return macro.Execute;
                    }
                }
                catch (Exception ex)
                {
                    // A failing constructor is only traced, and resolution falls through to
                    // compiling the content as source.
                    System.Diagnostics.Trace.WriteLine(ex.ToString());
                }
            }
            Func<string, string> result;
            // The content is treated as the body of a class and must define a Convert method
            // taking one string.
            if (TryCompile(conversionMacro.MacroContent, out result))
            {
                return result;
            }
            // Reached only when compilation fails, so any content that resolves to nothing usable
            // lower-cases its input.
            return delegate(string s) { return s.ToLower(); };
        }

        public void Execute(IInsertionContext context, Snippet snippet, MacroDescription macroDescription)
        {            
            ISnippetMacro macro = null;
            try
            {                
                // Compile errors and constructor failures inside CreateMacro are caught below and
                // shown in the text area.
                macro = CreateMacro(macroDescription);
                if (macro == null)
                {
                    // The resolved or compiled type does not implement ISnippetMacro.
                    InsightMessage.ShowError(context.TextArea, "Invalid macro defined");
                    return;
                }
                macro.Execute(context, snippet);
            }
            catch (Exception ex)
            {
                InsightMessage.ShowError(context.TextArea, ex.Message);
            }
            finally
            {
                Dispose(macro);
            }
        }

        // Private Methods (8) 

        private static ISnippetMacro CreateMacro(MacroDescription macroDescription)
        {
            Type macroType = GetMacroType(macroDescription.MacroContent);
            if (macroType == null)
            {
                // Content that is neither a known name nor a loadable type is handed to
                // MacroCompiler as source, so a misspelt macro name surfaces as a compiler error
                // message.
                return new MacroCompiler().Compile<ISnippetMacro>(macroDescription.MacroContent);
            }

            return CreateMacro<ISnippetMacro>(macroType);
        }

        private static IConversionMacro CreateConversionMacroInstance(Type type)
        {
            object instance = Activator.CreateInstance(type);
            IConversionMacro macro = instance as IConversionMacro;
            // An instance of the wrong kind is disposed at once, because the caller only receives
            // null and could not release it.
            if (instance is IConversionMacro == false)
            {
                Dispose(instance);
            }
            return macro;
        }

        /// <summary>
        /// Generic form of the other creators: returns the instance cast to T, or disposes it and
        /// returns null when it does not implement T.
        /// </summary>
        private static T CreateMacro<T>(Type type) where T : class
        {
            object instance = Activator.CreateInstance(type);
            T macro = instance as T;
            if (macro == null)
            {
                Dispose(instance);
            }
            return macro;
        }

        private static IActivationMacro CreateMacroInstance(Type type)
        {            
            object instance = Activator.CreateInstance(type);
            IActivationMacro macro = instance as IActivationMacro;
            if (instance is IActivationMacro == false)
            {
                Dispose(instance);
            }
            return macro;
        }

        /// <summary>
        /// Disposes only objects that implement IDisposable; null and all other objects are
        /// ignored.
        /// </summary>
        private static void Dispose(object instance)
        {
            (instance as IDisposable)?.Dispose();
        }

        private static Type GetMacroType(string macroTypeName)
        {
            Type macroType;
            string macroTypeAssemblyQualifiedName = macroTypeName;
            // Parameters begin at the first "($", so everything before it is the name. Content
            // without "($" is used whole.
            int parameterIndex = macroTypeName.IndexOf("($", StringComparison.Ordinal);
            if (parameterIndex >= 0)
            {
                macroTypeAssemblyQualifiedName = macroTypeName.Substring(0, parameterIndex);
            }

            // Built-in names take precedence over type names. Otherwise the text must be a name
            // Type.GetType resolves, which must be assembly-qualified for types outside this
            // assembly and mscorlib.
            if (!BuildInMacros.TryGetValue(macroTypeAssemblyQualifiedName, out macroType))
            {
                try
                {
                    macroType = Type.GetType(macroTypeAssemblyQualifiedName, false);
                }
                catch
                {
                    // Any exception from the lookup is treated as not found. macroType is still
                    // null from the failed dictionary lookup.
                    return macroType;
                }
            }

            return macroType;
        }

        private static string[] ParseParameters(string macroContent)
        {
            List<string> parameters = new List<string>();
            // Each match has its dollar signs trimmed. Duplicates are kept, and the order follows
            // the content.
            foreach (Match match in ParameterRegex.Matches(macroContent))
            {
                parameters.Add(match.Value.Trim('$'));
            }
            return parameters.ToArray();
        }

        private static bool TryCompile(string code, out Func<string, string> conversion)
        {
            // Both templates go through string.Format, so "{{" and "}}" become literal braces. The
            // user code is inserted as an argument, so its own braces are left untouched. The
            // usings sit inside namespace SnippetMacro, followed by public class Macro wrapping
            // the code.
            string namespaceTemplate = "namespace SnippetMacro " + Environment.NewLine + "{{" + Environment.NewLine + "{0}" + Environment.NewLine + "{1}" +
                             Environment.NewLine + "}}";
            string classTemplate = "public class Macro" + Environment.NewLine + "{{" + Environment.NewLine + "{0}" + Environment.NewLine + "}}";
            string usings = string.Format("using System.Linq;{0}using System.Linq.Expressions;{0}using System.Text;", Environment.NewLine);
            
            code = string.Format(namespaceTemplate, usings, string.Format(classTemplate, code));

            // Compiles in memory against only these framework assemblies; editor types are not
            // referenced here.
            var provider = new Microsoft.CSharp.CSharpCodeProvider(new Dictionary<string, string> {{"CompilerVersion", "v3.5"}});
            var parameters = new System.CodeDom.Compiler.CompilerParameters {GenerateInMemory = true};
            parameters.ReferencedAssemblies.Add("mscorlib.dll");
            parameters.ReferencedAssemblies.Add("System.dll");
            parameters.ReferencedAssemblies.Add("System.Core.dll");
            parameters.ReferencedAssemblies.Add("System.Data.dll");
            parameters.ReferencedAssemblies.Add("System.Data.DataSetExtensions.dll");
            parameters.ReferencedAssemblies.Add("System.Xml.dll");
            parameters.ReferencedAssemblies.Add("System.Xml.Linq.dll");
            System.CodeDom.Compiler.CompilerResults results = provider.CompileAssemblyFromSource(parameters, code);

            if (results.Errors.HasErrors)
            {
                System.Text.StringBuilder errorCode = new System.Text.StringBuilder();

                foreach (System.CodeDom.Compiler.CompilerError error in results.Errors)
                {
                    errorCode.AppendLine(string.Format("Error ({0}): {1}", error.ErrorNumber, error.ErrorText));
                }
                System.Diagnostics.Trace.WriteLine(errorCode.ToString());
                conversion = null;
                return false;
            }

            Assembly compiledAssembly = results.CompiledAssembly;
            // The wrapper fixes the type name SnippetMacro.Macro, and the code must supply a
            // public method named Convert taking the string as its only argument.
            Type converterType = compiledAssembly.GetType("SnippetMacro.Macro");
            MethodInfo convertMethodInfo = converterType.GetMethod("Convert");
            if (convertMethodInfo.IsStatic)
            {
                // A static Convert is invoked without a target object.
                conversion = delegate(string s) { return convertMethodInfo.Invoke(null, new object[] {s}) as string; };
            }
            else
            {
                // An instance Convert gets a new Macro object on every call, so no state carries
                // over between conversions.
                conversion =
                        delegate(string s) { return convertMethodInfo.Invoke(Activator.CreateInstance(converterType), new object[] {s}) as string; };
            }
            return true;
        }

        #endregion Methods
    }
}
