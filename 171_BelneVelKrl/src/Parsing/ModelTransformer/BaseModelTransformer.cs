/*
 * Base class for transformers that turn one ANTLR syntax tree node into a model object and attach
 * it to the parent object passed in. Each subclass's Transform checks the parent's runtime type,
 * builds or updates model objects, and returns the object that the node's children should attach
 * to. When no parent type matches, it falls back to base.Transform, which logs an error.
 * MessageHandler and File must be set before that fallback runs.
 */
using Antlr.Runtime.Tree;
using BelneVel.Krl.Interfaces;
using BelneVel.Krl.Messenger;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal abstract class BaseModelTransformer
    {
        public MessageHandler MessageHandler { get; set; }
        public Module Module { get; set; }
        public string File { get; set; }

        /// <summary>
        /// Fallback for unhandled parent types: logs an error and returns null, so the node's
        /// children get no parent object.
        /// </summary>
        public virtual object Transform(CommonTree tree, object parent)
        {
            WriteMessageNotKnownParent(tree, parent);
            return null;
        }

        private void WriteMessageNotKnownParent(CommonTree tree, object parent)
        {
            var parentType = parent == null ? "null" : parent.GetType().ToString();
            // A null parent is reported as the text "null" instead of a type name.
            var message = "Parent of " + KrlParser.tokenNames[tree.Type] + " not known. Please check transformer '" + GetType() + "', it has to provide logic for parent '" + parentType + "'. Position in source is " + GetPositionString(tree) + ".";
            MessageHandler.AddError("Error parsing: " + message, File, tree.Line, tree.CharPositionInLine);
        }

        private string GetPositionString(CommonTree tree)
        {
            return " at line " + tree.Line + "," + tree.CharPositionInLine + " of file " + File;
        }


        /// <summary>
        /// Removes only trailing CR and LF characters, so "abc\r\n" becomes "abc" while leading and
        /// inner text stay as they are.
        /// </summary>
        protected static string NormalizeComment(string text)
        {
            return text.TrimEnd('\r', '\n');
        }
    }
}
