/*
 * Adapts IMessageConsumer to a KRCMessageConsumer created on the first Advise. Advise maps each
 * bit of the type filter onto the matching consumer event and then calls InitMessagesAdvise.
 * Unadvise removes a handler from all six events. AnswerDialog and Confirm are internal entry
 * points used by message objects. After Dispose every member returns without acting.
 */
namespace BelneVel.KRCModel.Messages
{
	using System.Diagnostics;

	/// <summary>
	/// Klasse zum Zuordnen von Konsumentenobjekten. 
	/// </summary>
	internal class MessageConsumerImpl : ModelElementImpl, IMessageConsumer
	{
		/// <summary>
		/// Created on the first Advise and released in Dispose.
		/// </summary>
		private KRCMessageConsumer consumer;

		public MessageConsumerImpl(ModelElementImpl Parent) : base(Parent)
		{
			if(TraceSwitches.General.TraceVerbose)
				Trace.WriteLine("internal class MessageConsumerImpl created!");
		}

		void IMessageConsumer.Advise(MessageData.MessageTypes typeFilter, MessageEventHandler messageHandler, bool getBuffer)
		{
			if(disposed)
				return;
			Trace.TraceInformation("IMessageConsumer.Advise {0}", typeFilter.ToString());
			if(consumer == null)
				consumer = new KRCMessageConsumer();

			// The filter is tested bit by bit, so Info|Dialog subscribes the handler to
			// AddInfoMsg, AddDialog and SubMessage.
			if((typeFilter & MessageData.MessageTypes.Event) != 0)
				consumer.AddEventMsg += messageHandler;
			if((typeFilter & MessageData.MessageTypes.Info) != 0)
				consumer.AddInfoMsg += messageHandler;
			if((typeFilter & MessageData.MessageTypes.State) != 0)
				consumer.AddStateMsg += messageHandler;
			if((typeFilter & MessageData.MessageTypes.Quitt) != 0)
				consumer.AddQuittMsg += messageHandler;
			// Wait and Dialog messages share the AddDialog event.
			if((typeFilter & (MessageData.MessageTypes.Wait | MessageData.MessageTypes.Dialog)) != 0)
				consumer.AddDialog += messageHandler;
			// Handlers for Info, Event, State or Quitt messages also
			// get SubMessage.
			if( (typeFilter & (MessageData.MessageTypes.Info | MessageData.MessageTypes.Event | MessageData.MessageTypes.State| MessageData.MessageTypes.Quitt)) != 0)
				consumer.SubMessage += messageHandler;
			// InitMessagesAdvise runs after every Advise, with getBuffer passed through.
			consumer.InitMessagesAdvise(getBuffer);
		}

		/// <summary>
		/// This overload passes true for getBuffer.
		/// </summary>
		void IMessageConsumer.Advise(MessageData.MessageTypes typeFilter, MessageEventHandler messageHandler)
		{
			((IMessageConsumer)this).Advise(typeFilter, messageHandler, true);
		}

		void IMessageConsumer.ConfirmAll()
		{
			if(disposed)
				return;
			consumer.ConfirmAll();
		}

		void IMessageConsumer.Unadvise(MessageEventHandler messageHandler)
		{
			if(disposed)
				return;
			if(consumer != null)
			{
				// The handler is removed from every event, whatever filter was used when advising.
				consumer.SubMessage -= messageHandler;
				consumer.AddEventMsg -= messageHandler;
				consumer.AddInfoMsg -= messageHandler;
				consumer.AddStateMsg -= messageHandler;
				consumer.AddQuittMsg -= messageHandler;
				consumer.AddDialog -= messageHandler;
				// The parameterless overload is called after removal.
				consumer.InitMessagesAdvise();
			}
		}
	
		internal void AnswerDialog(DialogData dialog, int answer)
		{
			if(disposed)
				return;
			consumer.AnswerDialog( (DialogDataImpl)dialog, answer);
		}

		internal void Confirm(MessageData message)
		{
			if(disposed)
				return;
			consumer.Confirm(message);
		}

		protected override void Dispose(bool disposing)
		{
			// The disposed check makes repeated Dispose calls return early; the consumer is
			// disposed before the base class runs.
			if(disposed)
				return;
			if( disposing )
			{
				// dispose managed resources
				if(consumer != null)
				{
					consumer.Dispose();
					consumer =null;
				}
			}		
			base.Dispose (disposing);
		}
	}
}
