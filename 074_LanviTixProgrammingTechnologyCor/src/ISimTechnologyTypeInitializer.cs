/*
 * Declares a technology Type and a method that initializes that type.
 */
using System;

namespace LanviTix.Programming.TechnologyCore
{
	public interface ISimTechnologyTypeInitializer
	{
		Type TechnologyType { get; }

		void InitializeTechnologyType();
	}
}
