/*
 * Handles print comments in KRL code. A parsed print statement is formatted through the
 * interpreter context and appended to the message service, either at once or as a motion action
 * when the statement asks for a callback.
 */
using BelneVel.KrlInterpreter.CommentProcessing;
using LanviTix.Programming.Statements;
using TelveVo.Create3D;

namespace LanviTix.Programming.Simulation
{
    internal class PrintProcessor : ConfigurableCommentProcessor
    {
        private readonly IMessageService messageService;

        public override string Name { get; } = "Print";

        public PrintProcessor(IMessageService messageService)
        {
            this.messageService = messageService;
        }

        /// <summary>
        /// Returns false when the processor is disabled or the comment is not a print statement,
        /// meaning the comment was not handled; otherwise it returns true.
        /// </summary>
        public override bool Process(string comment, ICommentProcessorContext context)
        {
            if (!this.IsEnabled)
                return false;

            if (!PrintStatement.TryParse(comment, out var outputText, out bool registerCallback))
                return false;

            if (registerCallback)
            {
                context.RegisterMotionAction(() => {
                    Print(context, outputText);
                });
            }
            else
            {
                Print(context, outputText);
            }

            return true;
        }

        private void Print(ICommentProcessorContext context, string text)
        {
            // Formatting happens inside Print, so a deferred print formats its text when the
            // motion action runs, not when the comment is parsed.
            var message = context.FormatString(text);
            this.messageService.AppendMessage(message);
        }
    }
}
