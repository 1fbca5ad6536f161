/*
 * Describes a motion visualization entry with image, label, click action, name, priority and
 * properties, and whether it handles an inline-form motion statement.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media.Imaging;

using LanviTix.Programming.TechnologyCore.Statements;

using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Shared.Interfaces
{
	public interface IMotionVisualizationDefinition
	{
		BitmapImage Image { get; }
		string Label { get; }
		Action MouseClickAction { get; }
		string Name { get; }
		int Priority { get; }
		IList<IProperty> Properties { get; }

		bool CanHandle(InlineFormMotionStatement statement);
	}
}
