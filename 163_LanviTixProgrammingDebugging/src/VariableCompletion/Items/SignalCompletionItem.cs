/*
 * Completion entry for a declared signal, named by its identifier and shown with the signal icon.
 * A null signal gives an empty module label and a null name.
 */
using BelneVel.Krl2.Contracts;

namespace LanviTix.Programming.Debugging.VariableCompletion.Items
{
    internal class SignalCompletionItem : CompletionItemBase
    {
        public SignalCompletionItem(IKrlSignalDeclaration signal, bool isSourceFileVariable, int priority)
            : base(signal?.Module, isSourceFileVariable, DebuggingIconNames.ProgramVariableSignalIcon, priority)
        {
            Signal = signal;
            Name = Signal?.Identifier?.Name;
        }

        public IKrlSignalDeclaration Signal { get; }
    }
}
