using System.IO;
using BelneVel.Common.ApplicationServices.CodeEdit;
using BelneVel.Krl;
using BelneVel.Krl.Messenger;
using BelneVel.Krl.Parsing;

namespace BelneVel.Common.Technology.TechHandler2.FileWork
{
    /// <summary>
    /// Represents a KrlModel built up by an ICodeRead implementations
    /// </summary>
    public class KrlModel
    {
        readonly Messages messages;
        internal readonly BelneVel.Krl.Module module;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:BelneVel.Common.Technology.TechHandler2.FileWork.KrlModel" /> class.
        /// </summary>
        /// <param name="src">The <see cref="T:BelneVel.Common.ApplicationServices.CodeEdit.ICodeRead" /> 
        /// for the source file as its input</param>
        /// <param name="dat">The <see cref="T:BelneVel.Common.ApplicationServices.CodeEdit.ICodeRead" /> 
        /// for the dat file as its input</param>
        public KrlModel(ICodeRead src, ICodeRead dat)
            : this (src, dat, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="KrlModel" /> class.
        /// </summary>
        /// <param name="src">The <see cref="T:BelneVel.Common.ApplicationServices.CodeEdit.ICodeRead" /> 
        /// for the source file as its input.</param>
        /// <param name="dat">The <see cref="T:BelneVel.Common.ApplicationServices.CodeEdit.ICodeRead" /> 
        /// for the dat file as its input.</param>
        /// <param name="messages">The messages.</param>
        public KrlModel(ICodeRead src, ICodeRead dat, Messages messages)
        {
            // May be null; errors are then recorded in Errors and HasErrors but not shown.
            this.messages = messages;
            // One handler serves both the src and the dat parse, so its errors accumulate and the
            // check after the dat part still sees errors from the src part.
            var messageHandler = new MessageHandler();
            var krlModel = new BelneVel.Krl.Parsing.KrlModel(messageHandler);

            if (src != null)
            {
                // Strips the extension: ChangeExtension with an empty string leaves a trailing
                // dot, so "Main.src" becomes "Main." and then "Main". The parser always receives
                // this name with ".src" appended.
                var moduleName = Path.ChangeExtension(src.FileName, string.Empty).TrimEnd('.');
                using (var stream = src.GetStream())
                {
                    krlModel.AddModulePart(stream, moduleName + ".src");
                    this.HandleParsingError(messageHandler);
                }

                // Looked up after the src part only. When src is null the module stays null, and
                // IsVariableExisting must not be called.
                this.module = krlModel.GetModule(moduleName);
            }

            if (dat != null)
            {
                string moduleName = Path.ChangeExtension(dat.FileName, string.Empty).TrimEnd('.');
                using (Stream stream = dat.GetStream())
                {
                    krlModel.AddModulePart(stream, moduleName + ".dat");
                    this.HandleParsingError(messageHandler);
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:BelneVel.Common.Technology.TechHandler2.FileWork.KrlModel" /> class.
        /// </summary>
        /// <param name="src">The <see cref="TemporaryFileStore" /> for the source file as its input</param>
        /// <param name="dat">The <see cref="TemporaryFileStore" /> for the dat file as its input</param>
        public KrlModel(TemporaryFileStore src, TemporaryFileStore dat)
            : this(src, dat, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="KrlModel" /> class.
        /// </summary>
        /// <param name="src">The <see cref="TemporaryFileStore" /> for the source file as its input.</param>
        /// <param name="dat">The <see cref="TemporaryFileStore" /> for the dat file as its input.</param>
        /// <param name="messages">The messages.</param>
        public KrlModel(TemporaryFileStore src, TemporaryFileStore dat, Messages messages)
        {
            this.messages = messages;
            var messageHandler = new MessageHandler();
            var krlModel = new BelneVel.Krl.Parsing.KrlModel(messageHandler);

            // This overload needs both stores. Both parts are registered under the source file's
            // module name, so the dat store's own FileName plays no part.
            var moduleName = Path.ChangeExtension(src.FileName, string.Empty).TrimEnd('.');
            using (Stream stream = src.GetStream())
            {
                krlModel.AddModulePart(stream, moduleName + ".src");
                this.HandleParsingError(messageHandler);
            }

            using (Stream stream = dat.GetStream())
            {
                krlModel.AddModulePart(stream, moduleName + ".dat");
                this.HandleParsingError(messageHandler);
            }

            // Here the module is fetched only after both parts have been added.
            this.module = krlModel.GetModule(moduleName);
        }

        /// <summary>
        /// Gets the errors.
        /// </summary>
        /// <value>
        /// The errors.
        /// </value>
        public string Errors { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance has errors.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has errors; otherwise, <c>false</c>.
        /// </value>
        public bool HasErrors { get; set; }

        /// <summary>
        /// Validates the specified source and data.
        /// </summary>
        /// <param name="src">The source.</param>
        /// <param name="dat">The data.</param>
        /// <returns></returns>
        public static bool HasSyntaxErrors(ICodeRead src, ICodeRead dat)
        {
            // Parses into a throwaway model and returns at the first part with errors, so the dat
            // part is not read when src already fails. Null inputs are skipped, so two nulls give
            // false.
            var messageHandler = new MessageHandler();
            var krlModel = new BelneVel.Krl.Parsing.KrlModel(messageHandler);

            if (src != null)
            {
                var moduleName = Path.ChangeExtension(src.FileName, string.Empty).TrimEnd('.');
                using (var stream = src.GetStream())
                {
                    krlModel.AddModulePart(stream, moduleName + ".src");
                    if (messageHandler.CountErrors > 0)
                        return true;
                }
            }

            if (dat != null)
            {
                string moduleName = Path.ChangeExtension(dat.FileName, string.Empty).TrimEnd('.');
                using (var stream = dat.GetStream())
                {
                    krlModel.AddModulePart(stream, moduleName + ".dat");
                    if (messageHandler.CountErrors > 0)
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Determines whether [is variable existing] [the specified name].
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        public bool IsVariableExisting(string name)
        {
            // Requires a model built with a source part; otherwise module is null and this throws
            // NullReferenceException.
            return this.module.GetDeclaration(name) != null;
        }

        /// <summary>
        /// Handles the parsing error.
        /// </summary>
        /// <param name="messageHandler">The message handler.</param>
        private void HandleParsingError(MessageHandler messageHandler)
        {
            // Only ever sets the flags; nothing in this class clears them once an error was seen.
            if (messageHandler.HasErrors)
            {
                this.Errors = messageHandler.GetMessagesAsString();
                this.HasErrors = true;
                this.messages?.ShowMessage("TechHandler#PossibleKrlSyntaxError", this.Errors);
            }
        }
    }
}
