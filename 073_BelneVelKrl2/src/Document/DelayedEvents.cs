/*
 * Stores event handler invocations, each with its sender and args, and fires them later in enqueue
 * order when RaiseEvents drains the queue. Null handlers are dropped at enqueue time.
 */
using System;
using System.Collections.Generic;

namespace BelneVel.Krl2.Document
{
	internal sealed class DelayedEvents
	{
		private readonly Queue<EventCall> eventCalls = new Queue<EventCall>();

		public void DelayedRaise(EventHandler handler, object sender, EventArgs e)
		{
			if (handler != null)
			{
				this.eventCalls.Enqueue(new EventCall(handler, sender, e));
			}
		}

		public void RaiseEvents()
		{
			// The count is rechecked on each pass, so a handler that queues more events has them
			// run in the same drain. Because a call is dequeued before it runs, an exception from
			// a handler leaves the remaining calls queued.
			while (this.eventCalls.Count > 0)
			{
				this.eventCalls.Dequeue().Call();
			}
		}

		private struct EventCall
		{
			private EventArgs e;

			private EventHandler handler;

			private object sender;

			public EventCall(EventHandler handler, object sender, EventArgs e)
			{
				this.handler = handler;
				this.sender = sender;
				this.e = e;
			}

			public void Call()
			{
				this.handler(this.sender, this.e);
			}
		}
	}
}
