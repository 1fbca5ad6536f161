/*
 * Prioritized rule mapping handled objects to WPF colors; among matching definitions, the one with
 * the highest Priority is picked.
 */
using System;
using System.Windows.Media;

using TelveVo.Create3D;
using Color = System.Windows.Media.Color;

namespace UX.LanviTix.ProcessLayer.Shared.Interfaces
{
	public interface IPathColorDefinition
	{
		int Priority { get; }
		Type SupportedStatementType { get; }
		bool CanHandle(object obj);
		bool CanSupportConfiguration(IPathColorConfiguration configuration);
		Color GetColor(object obj);
	}
}
