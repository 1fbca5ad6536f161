/*
 * Declares a check whether a named option is installed for a given robot component.
 */
using TelveVo.Create3D;

namespace LanviTix.Programming.TechnologyCore
{
	public interface IOptionPackageInfo
	{
		bool IsOptionInstalled(ISimComponent robot, string optionName);
	}
}
