/*
 * Base class for error strategies. ReportError counts each error, stores it as a Message under its
 * file path, and then passes it to the subclass Handle hook, which may log it, ignore it or throw.
 * Because storing happens before Handle, an error is recorded even when the subclass throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Krl2.Messenger;

namespace BelneVel.Krl2.ErrorHandling
{
    public abstract class ErrorStrategy
    {
        /// <summary>
        /// Keys compare ignoring case, so paths that differ only in letter case share one list; a
        /// null path throws from the dictionary.
        /// </summary>
        private readonly Dictionary<string, IList<Message>> errors = new Dictionary<string, IList<Message>>(
            StringComparer.InvariantCultureIgnoreCase);

        /// <summary>
        /// The count covers all files and is never decreased, so HasErrors stays true after Reset
        /// removes a file's messages.
        /// </summary>
        public int ErrorCount { get; protected set; } = 0;

        public IEnumerable<Message> Errors => this.errors.Values.SelectMany(x => x);

        public bool HasErrors => this.ErrorCount > 0;

        public ErrorSource Source { get; protected set; }

        /// <summary>
        /// Returns a copy, so callers cannot change the stored list; an unknown path gives an empty
        /// array.
        /// </summary>
        public IReadOnlyCollection<Message> GetErrors(string filePath) =>
            this.errors.TryGetValue(filePath, out var errorOfFile)
                ? errorOfFile.ToArray()
                : Array.Empty<Message>();

        public void ReportError(ErrorSource source, string filePath, Message message)
        {
            this.ErrorCount++;
            this.AddError(filePath, message);
            this.Handle(source, filePath, message);
        }

        public void ReportError(ErrorSource source, string filePath, Exception exception)
        {
            this.ErrorCount++;
            this.AddError(filePath, exception);
            this.Handle(source, filePath, exception);
        }

        /// <summary>
        /// Drops only the stored messages for this path, then lets the subclass clear any state of
        /// its own.
        /// </summary>
        public void Reset(string filePath)
        {
            this.errors.Remove(filePath);
            this.ResetOverride(filePath);
        }

        protected abstract void Handle(ErrorSource errorSource, string filePath, Message message);

        protected abstract void Handle(ErrorSource errorSource, string filePath, Exception exception);

        protected abstract void ResetOverride(string filePath);

        private void AddError(string filePath, Message message)
        {
            if (!this.errors.ContainsKey(filePath))
            {
                this.errors[filePath] = new List<Message>();
            }

            this.errors[filePath].Add(message);
        }

        /// <summary>
        /// Converts the exception into a Message so that all stored errors share one shape.
        /// </summary>
        private void AddError(string filePath, Exception exception)
        {
            if (!this.errors.ContainsKey(filePath))
            {
                this.errors[filePath] = new List<Message>();
            }

            if (exception is KrlException kException)
            {
                // Token is made of spaces as long as the reported length, to mark the span.
                // PadLeft never shortens the string, so a length of 0, the default from the
                // shorter constructors, still gives one space, while a length of 5 gives five.
                var message = new Message(filePath, exception.Message)
                {
                    Line = kException.Line,
                    Column = kException.Column,
                    Token = " ".PadLeft(kException.Length)
                };

                this.errors[filePath].Add(message);
            }
            else
            {
                // Other exceptions keep only their text, with no position.
                this.errors[filePath].Add(new Message(filePath, exception.Message));
            }
        }
    }
}
