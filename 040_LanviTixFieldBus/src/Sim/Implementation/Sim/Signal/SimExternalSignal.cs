/*
 * Describes a signal owned by another simulation node. The tuple's first item is the provider name
 * and its second item is the signal name.
 */
using System;
using TelveVo.Create3D;
using LanviTix.FieldBus.Sim.Interfaces;

namespace LanviTix.FieldBus.Sim.Implementation.Sim.Signal
{
	internal class SimExternalSignal : SimActionSignalBase, ISimExternalSignal
	{
		public SimExternalSignal(Tuple<string, string> tuple)
			: base(tuple.Item2)
		{
			ProviderName = tuple.Item1;
		}

		public string ProviderName { get; }
	}
}
