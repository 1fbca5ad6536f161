/*
 * Completion entry for a declared signal. Its text, module and icon are read through the
 * IKrlSignalDeclaration given at construction on every access. The icon is loaded once in the
 * static constructor and shared by every instance.
 */
using System.Runtime.CompilerServices;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using BelneVel.Controls.CodeCompletion;
using BelneVel.Debugging.Resources;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Debugging.CodeCompletion
{
    /// <summary>
    /// Represents a completion item suggestion, that is a signal.
    /// </summary>
    public class SignalCompletionItem : CompletionItemBase
    {
        private static readonly BitmapImage VariableImage;

        /// <summary>
        /// Runs once per type, before first use, so all signal items return the same image object.
        /// </summary>
        static SignalCompletionItem()
        {
            VariableImage = Icons.Signal;
        }

        public SignalCompletionItem(IKrlSignalDeclaration signal)
        {
            Signal = signal;
        }

        public override ImageSource Image
        {
            get
            {
                return VariableImage;
            }
        }

        public override IKrlModule Module
        {
            get
            {
                return Signal.Module;
            }
        }

        /// <summary>
        /// Assigned only in the constructor. Module and Text dereference it on each read.
        /// </summary>
        public IKrlSignalDeclaration Signal { get; }

        public override string Text
        {
            get
            {
                return this.Signal.Identifier.Name;
            }
        }
    }
}
