/*
 * Exposes a read-only list of slave elements and finds a slave by int id; the result is again
 * IHaveSlaves, so lookups can go deeper.
 */
using System.Collections.ObjectModel;

namespace BelneVel.MadaConfiguration.Parsing
{
	public interface IHaveSlaves
	{
		ReadOnlyCollection<SlaveElement> Slaves { get; }

		IHaveSlaves FindSlave(int id);
	}
}
