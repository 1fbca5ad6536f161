/*
 * Each nested class ties one TextDocument event to WeakEventManagerBase. StartListening attaches
 * the inherited DeliverEvent handler to that event on the given document, and StopListening
 * detaches it again. All routing of the event to listeners is left to the base class.
 */
namespace BelneVel.Krl2.Document
{
    public static class TextDocumentWeakEventManager
    {
        /// <summary>
        /// Each manager passes itself as the first type argument, so every event gets its own
        /// distinct manager type.
        /// </summary>
        public sealed class Changed : WeakEventManagerBase<Changed, TextDocument>
        {
            /// <summary>
            /// StartListening and StopListening must name the same event and the same DeliverEvent
            /// handler. If they differ, the document stays subscribed after the manager stops
            /// listening.
            /// </summary>
            protected override void StartListening(TextDocument source)
            {
                source.Changed += DeliverEvent;
            }

            protected override void StopListening(TextDocument source)
            {
                source.Changed -= DeliverEvent;
            }
        }

        public sealed class Changing : WeakEventManagerBase<Changing, TextDocument>
        {
            protected override void StartListening(TextDocument source)
            {
                source.Changing += DeliverEvent;
            }

            protected override void StopListening(TextDocument source)
            {
                source.Changing -= DeliverEvent;
            }
        }

        public sealed class TextChanged : WeakEventManagerBase<TextChanged, TextDocument>
        {
            protected override void StartListening(TextDocument source)
            {
                source.TextChanged += DeliverEvent;
            }

            protected override void StopListening(TextDocument source)
            {
                source.TextChanged -= DeliverEvent;
            }
        }

        public sealed class UpdateFinished : WeakEventManagerBase<UpdateFinished, TextDocument>
        {
            protected override void StartListening(TextDocument source)
            {
                source.UpdateFinished += DeliverEvent;
            }

            protected override void StopListening(TextDocument source)
            {
                source.UpdateFinished -= DeliverEvent;
            }
        }

        /// <summary>
        /// A new TextDocument event needs its own nested manager in this same pattern.
        /// </summary>
        public sealed class UpdateStarted : WeakEventManagerBase<UpdateStarted, TextDocument>
        {
            protected override void StartListening(TextDocument source)
            {
                source.UpdateStarted += DeliverEvent;
            }

            protected override void StopListening(TextDocument source)
            {
                source.UpdateStarted -= DeliverEvent;
            }
        }
    }
}
