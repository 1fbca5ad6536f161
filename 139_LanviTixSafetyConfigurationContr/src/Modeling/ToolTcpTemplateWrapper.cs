namespace LanviTix.SafetyConfiguration.Contracts.Modeling
{
	using System.Linq;
	using Caliburn.Micro;
	using LanviTix.SafetyConfiguration.Contracts.Interfaces;
	using LanviTix.SafetyConfiguration.Contracts.SimComponents;
	using TelveVo.Create3D;

	/// <inheritdoc cref="IToolTcpTemplateWrapper" />
	internal class ToolTcpTemplateWrapper : IToolTcpTemplateWrapper, IFeatureTemplateWrapper
	{
		#region Constants

		internal const string SafetyToolTcpPropertyName = "IsSafetyToolTcp";

		#endregion

		#region Fields

		private readonly IFrameFeature feature;

		#endregion

		#region Constructors

		private ToolTcpTemplateWrapper(IFrameFeature frameFeature)
		{
			this.feature = frameFeature;

			SetSafetyToolDataProperty(frameFeature);
		}

		#endregion

		#region Implementation of IToolTcpTemplateWrapper

		/// <inheritdoc cref="IToolTcpTemplateWrapper.GetPosition"/>
		public Vector3 GetPosition()
		{
			// The TCP is read relative to the component root and becomes the tool's TCP offset;
			// rotation is dropped.
			var matrix = feature.GetRelativeTransformationToComponentRoot();
			return matrix.GetP();
		}

		/// <inheritdoc cref="IToolTcpTemplateWrapper.Select"/>
		public void Select()
		{
			IoC.Get<ISelectionManager>().SetSelection(feature);
		}

		#endregion

		#region Methods

		/// <summary>
		/// Creates a new safety tool TCP template.
		/// </summary>
		/// <param name="component">The component to which the tcp template will get added.</param>
		public static IToolTcpTemplateWrapper CreateNewTemplateTcp(ISimComponent component)
		{
			var tcpFeature = component.RootNode.RootFeature.CreateFeature<IFrameFeature>();
			tcpFeature.SetName("SafetyTCP");

			// Every property of the frame except visibility is hidden, so its pose can only be
			// changed by moving the feature.
			var invisibleProperties = tcpFeature.PropertyNames.Where(name => !name.Equals("Visible"));
			foreach (var invisibleProperty in invisibleProperties)
			{
				tcpFeature.GetProperty(invisibleProperty).IsVisible = false;
			}

			return new ToolTcpTemplateWrapper(tcpFeature);
		}

		/// <summary>
		/// Wraps a given frame feature as a safety tool tcp template.
		/// </summary>
		/// <param name="frameFeature">The frame feature representing the tool tcp template.</param>
		public static IToolTcpTemplateWrapper WrapFeature(IFrameFeature frameFeature)
		{
			return new ToolTcpTemplateWrapper(frameFeature);
		}

		private static void SetSafetyToolDataProperty(IPropertyContainer propertyContainer)
		{
			// Reuses an existing marker property, so wrapping the same frame again leaves a single
			// marker.
			var property = propertyContainer.GetProperty(SafetyToolTcpPropertyName) ?? propertyContainer.CreateProperty(typeof(bool), PropertyConstraintType.Const, SafetyToolTcpPropertyName);
			property.Value = true;
			property.IsVisible = false;
		}

		#endregion
	}
}
