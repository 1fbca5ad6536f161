/*
 * Adds a reference-point boolean to the property box for position frames whose statement lies
 * inside a Landalia path statement. Editing the value writes IsReference on the frame and
 * publishes IsReferencePropertyChangedMessage, which makes the tree's reference descriptions
 * recompute their markers.
 */
using System.ComponentModel.Composition;
using Caliburn.Micro;
using LanviTix.Properties;
using UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.LandaliaPathStatement;
using UX.LanviTix.ProcessLayer.Common.Path.Properties;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace UX.LanviTix.ProcessLayer.Common.Path.PropertyExtender
{
	[Export(typeof(IPropertyExtender))]
	public class PositionFramePropertyExtenderForPath : IPropertyExtender
	{
		public int Priority => 10;

		public bool CanHandle(object selectedObject)
		{
			if (selectedObject is IPositionFrame positionFrame)
			{
				// A frame with no statement yields false through the null-conditional, so such
				// frames get no extra property.
				return positionFrame.Statement?.ParentScope is ILandaliaPathStatement;
			}

			return false;
		}

		public void Extend(object selectedObject, IExtendablePropertyBox propertyBox)
		{
			var positionFrame = selectedObject as IPositionFrame;
			if (positionFrame != null && propertyBox != null)
			{
				var boolValueProperty = PropertySetup.For("ReferencePoint", () => positionFrame.IsReference,
						x => { positionFrame.IsReference = x; }).WithDisplayName(Resources.RefencePoint)
					.OnPropertyValueChanged(RaiseReferenceSetEvent);
				propertyBox.Properties.Add(boolValueProperty);
			}
		}

		/// <summary>
		/// The message carries no frame, so every subscribed description refreshes.
		/// </summary>
		private void RaiseReferenceSetEvent(object obj)
		{
			IoC.Get<IEventAggregator>().Publish(new IsReferencePropertyChangedMessage());
		}
	}
}
