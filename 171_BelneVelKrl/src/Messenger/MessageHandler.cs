using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Linq;
using System.Text;

namespace BelneVel.Krl.Messenger
{
    [DebuggerDisplay( "Errors={CountErrors}" )]
    public class MessageHandler
    {
        public MessageHandler()
        {
            Messages = new ObservableCollection<Message>();
            Messages.CollectionChanged += MessagesChanged;
        }

        /// <summary>
        /// Counted on every access by scanning all messages, so the cost grows with the length of
        /// the list.
        /// </summary>
        public int CountErrors => Messages.Count( m => m.Severity == SeverityStates.Error );

        public int CountInformations => Messages.Count( m => m.Severity == SeverityStates.Information );

        public int CountWarnings => Messages.Count( m => m.Severity == SeverityStates.Warning );

        public bool HasErrors => CountErrors > 0;

        public bool HasWarnings => CountWarnings > 0;

        public ObservableCollection<Message> Messages { get; private set; }

        public void AddError( string text )
        {
            AddError( text, string.Empty, 0, 0 );
        }

        public void AddError( string text, string file, int line, int column )
        {
            AddError( text, file, (uint)line, (uint)column );
        }

        public void AddError( string text, string file, uint line, uint column )
        {
            Messages.Add( new Message()
            {
                Severity = SeverityStates.Error,
                Text = text,
                File = file,
                Line = line,
                Column = column
            } );
        }

        /// <summary>
        /// Only the exception's Message text is kept; its type and stack trace are dropped.
        /// </summary>
        public void AddError( Exception ex, string file, uint line, uint column )
        {
            Messages.Add( new Message()
            {
                Severity = SeverityStates.Error,
                Text = ex.Message,
                File = file,
                Line = line,
                Column = column
            } );
        }

        public void AddError( Exception ex, string file, int line, int column )
        {
            AddError( ex, file, (uint)line, (uint)column );
        }

        public void AddError( Exception ex, string file )
        {
            AddError( ex.Message, file, 0, 0 );
        }

        public void AddInformation( string text )
        {
            AddInformation( text, string.Empty );
        }

        public void AddInformation( string text, string file )
        {
            AddInformation( text, file, 0, 0 );
        }

        public void AddInformation( string text, string file, uint line, uint column )
        {
            Messages.Add( new Message()
            {
                Severity = SeverityStates.Information,
                Text = text,
                File = file,
                Line = line,
                Column = column
            } );
        }

        /// <summary>
        /// The message is added as given, so its severity and position are whatever the caller set.
        /// </summary>
        public void AddMessage( Message message )
        {
            Messages.Add( message );
        }

        public void AddWarning( string text, string file, uint line, uint column )
        {
            Messages.Add( new Message()
            {
                Severity = SeverityStates.Warning,
                Text = text,
                File = file,
                Line = line,
                Column = column
            } );
        }

        public void AddWarning( string text )
        {
            AddWarning( text, string.Empty, 0, 0 );
        }

        public string GetMessagesAsString( Message message )
        {
            // Produces "Severity:Text (File, Line:Column)", for example "Error:Missing END (a.src,
            // 4:2)". The format indices put severity first and column last.
            return string.Format( "{3}:{0} ({1}, {2}:{4})", message.Text, message.File, message.Line, message.Severity, message.Column );
        }

        public string GetMessagesAsString()
        {
            StringBuilder builder = new StringBuilder();

            // Puts a line break only between messages, so there is none after the last one, and an
            // empty list gives an empty string.
            bool first = true;

            foreach( Message message in Messages )
            {
                if( first )
                    first = false;
                else
                    builder.AppendLine();

                builder.Append( GetMessagesAsString( message ) );
            }

            return builder.ToString();
        }

        /// <summary>
        /// Throws for the first error found, with only that message's text. Later errors and all
        /// warnings are not included.
        /// </summary>
        public void ThrowIfErrors()
        {
            foreach( Message message in this.Messages )
            {
                if( message.Severity == SeverityStates.Error )
                {
                    throw new InvalidOperationException( GetMessagesAsString( message ) );
                }
            }
        }

        private void MessagesChanged( object sender, NotifyCollectionChangedEventArgs e )
        {
            // Add, Remove, Replace, Move and Reset are accepted; any other action value throws
            // ArgumentOutOfRangeException.
            switch( e.Action )
            {
                case NotifyCollectionChangedAction.Add:
                    Message newMessage = (Message)e.NewItems[0];
                    break;

                case NotifyCollectionChangedAction.Remove:
                case NotifyCollectionChangedAction.Replace:
                case NotifyCollectionChangedAction.Move:
                case NotifyCollectionChangedAction.Reset:
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
