/*
 * Declares the values used by Initialize and Convert: current frame data, the tool and base names
 * for given frame data, and the current point and help point.
 */
using LanviTix.ProgrammingCore.Conversion;
using BelneVel.Krl2.DataModel;

namespace LanviTix.Programming.TechnologyCore
{
	public interface IInlineFormInitializationValueProvider
	{
		FrameData GetCurrentFrameData();

		string GetToolName(FrameData frameData);

		string GetBaseName(FrameData frameData);

		IKrlE6Pos GetCurrentPoint();

		IKrlE6Pos GetCurrentHelpPoint();
	}
}
