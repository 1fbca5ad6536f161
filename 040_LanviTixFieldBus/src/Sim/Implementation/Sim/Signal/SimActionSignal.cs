/*
 * Exposes a named simulation action signal and inherits all of its behavior from
 * SimActionSignalBase.
 */
using LanviTix.FieldBus.Sim.Interfaces;

namespace LanviTix.FieldBus.Sim.Implementation.Sim.Signal
{
	internal class SimActionSignal : SimActionSignalBase, ISimActionSignal
	{
		public SimActionSignal(string name) : base(name)
		{
		}
	}
}
