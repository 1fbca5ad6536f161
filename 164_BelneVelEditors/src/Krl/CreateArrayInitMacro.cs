/*
 * Builds KRL array-initialisation lines from the declaration on the caret line. The activation
 * overload reads that line, takes the second space-separated token as the type and the text before
 * '[' in the third as the array name, and stores a default value for the type. The conversion
 * overload then turns a repeat count into lines such as "NAME[1]=value". Parameter can also set
 * the name. The three fields are static, so this state is shared by all instances and persists
 * between calls.
 */
using System;
using System.Linq;
using System.Text;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Editing;
using ICSharpCode.AvalonEdit.Snippets;
using BelneVel.Editors.Common.Snippets.Macros;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Editors.Krl
{
    public class CreateArrayInitMacro : IConversionMacro, IMacroParameters, IActivationMacro
    {
        /// <summary>
        /// Keeps its previous value when a custom type is not found in the type cache.
        /// </summary>
        private static object defaultValue;
        private static string name;
        private static string type;

        public string Execute(string input)
        {
            if (int.TryParse(input, out int repetitions))
            {
                // Caps output at 1000 lines; zero or a negative count leaves the loop unrun and
                // returns an empty string.
                repetitions = Math.Min(repetitions, 1000);

                var sb = new StringBuilder();
                for (int i = 1; i <= repetitions; i++)
                {
                    // Indices start at 1, so name "VALUE", default "0" and count 2 give
                    // "VALUE[1]=0" and "VALUE[2]=0"; a null default writes "{ }".
                    sb.AppendLine(string.Format("{0}[{1}]={2}", name, i, defaultValue == null ? "{ }" : defaultValue));
                }

                return sb.ToString();
            }

            return string.Empty;
        }

        public void Parameter(string[] parameters)
        {
            // Falls back to "NAME" when no parameters are given; the next activation overwrites
            // it.
            name = parameters.FirstOrDefault() ?? "NAME";
        }

        public void Execute(TextArea textArea, IActiveElement activeElement)
        {
            var editor = (TextEditor)textArea.GetService(typeof(TextEditor));
            var line = editor.Document.GetText(editor.Document.GetLineByOffset(editor.CaretOffset)); // INT VALUE[i]
            // Splitting on single spaces means repeated spaces create empty tokens and shift the
            // positions read below.
            var split = line.Split(' ');
            if (split.Length < 3)
            {
                return;
            }

            type = split[1];
            // Despite its name, comma holds the index of the first '['; "VALUE[10]" yields the
            // name "VALUE".
            var comma = split[2].IndexOf("[", StringComparison.Ordinal);
            if (comma < 0)
            {
                return;
            }

            name = split[2].Substring(0, comma);

            var dataType = BaseDataType.FromString(type); // The builtin types from KRL.

            if (!Equals(dataType, DataType.None))
            {
                defaultValue = dataType.GetDefaultValue().ToString();
            }
            else
            {
                // This is a custom type.
                var modelManager = (IKrlModelManager)textArea.GetService(typeof(IKrlModelManager));
                // The TextEditor service must actually be a KrlEditor, because its FilePath
                // selects the model.
                var krlEditor = (KrlEditor)textArea.GetService(typeof(TextEditor));
                var model = modelManager.GetModel(krlEditor.FilePath).Model;

                if (model.TypeCache.Contains(type))
                {
                    // Stores the custom type's default as an object, not its string form.
                    defaultValue = model.TypeCache.GeTypeInfo(type).Type.GetDefaultValue();
                }
            }
        }
    }
}
