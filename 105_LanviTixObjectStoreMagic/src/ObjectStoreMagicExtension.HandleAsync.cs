using System.Threading;
using System.Threading.Tasks;
using TelveVo.UX.Shared;

namespace LanviTix.ObjectStoreMagic
{
	public partial class ObjectStoreMagicExtension
	{
		// Caliburn.Micro 5 delivers published messages through HandleAsync.
		public Task HandleAsync(ActionItemExecutingMessage message, CancellationToken cancellationToken)
		{
			Handle(message);
			return Task.CompletedTask;
		}

		// Caliburn.Micro 5 delivers published messages through HandleAsync.
		public Task HandleAsync(ActionItemExecutedMessage message, CancellationToken cancellationToken)
		{
			Handle(message);
			return Task.CompletedTask;
		}

		// Caliburn.Micro 5 delivers published messages through HandleAsync.
		public Task HandleAsync(ComponentClonedMessage message, CancellationToken cancellationToken)
		{
			Handle(message);
			return Task.CompletedTask;
		}
	}
}
