/*
 * Exposes the active statement scope through one read-only property.
 */
using TelveVo.Create3D;

namespace LanviTix.MotionSimulation.Utilities
{
	public interface IActiveScopeHelper
	{
		IStatementScope ActiveScope { get; }
	}
}
