namespace LanviTix.SafetyConfiguration.Contracts.Modeling
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Linq;
	using Caliburn.Micro;
	using LanviTix.SafetyConfiguration.Contracts.Interfaces;
	using LanviTix.SafetyConfiguration.Contracts.SimComponents;
	using LanviTix.SafetyConfiguration.Contracts.ToolMonitoring;
	using TelveVo.Create3D;

	/// <inheritdoc cref="IToolSphereTemplateWrapper" />
	internal class ToolSphereTemplateWrapper : IToolSphereTemplateWrapper, IFeatureTemplateWrapper
	{
		#region Constants

		internal const string SafetyToolSpherePropertyName = "IsSafetyToolSphere";
		private const string RadiusPropertyName = "Radius";

		#endregion

		#region Fields

		private readonly ISphereFeature feature;

		#endregion

		#region Constructors

		private ToolSphereTemplateWrapper(ISphereFeature sphereFeature)
		{
			this.feature = sphereFeature;

			SetSafetyToolDataProperty(sphereFeature);
		}

		#endregion

		#region Implementation of IToolSphereTemplateWrapper
		/// <inheritdoc cref="IToolSphereTemplateWrapper.GetRadius"/>
		public double GetRadius()
		{
			var radiusProperty = feature.GetProperty(RadiusPropertyName);
			// The radius property holds a string, written with the invariant culture at creation,
			// so it is read back with the invariant culture as well.
			return Convert.ToDouble(radiusProperty.Value, CultureInfo.InvariantCulture);
		}

		/// <inheritdoc cref="IToolSphereTemplateWrapper.GetPosition"/>
		public Vector3 GetPosition()
		{
			// The position is taken relative to the component root, so it stays the same wherever
			// the tool component is placed in the world.
			var matrix = feature.GetRelativeTransformationToComponentRoot();
			return matrix.GetP();
		}

		/// <inheritdoc cref="IToolSphereTemplateWrapper.Select"/>
		public void Select()
		{
			IoC.Get<ISelectionManager>().SetSelection(feature);
		}

		#endregion

		#region Methods

		/// <summary>
		/// Creates a new safety tool sphere template.
		/// </summary>
		/// <param name="component">The component to which the tool sphere template will get added.</param>
		public static IToolSphereTemplateWrapper CreateNewTemplateSphere(ISimComponent component)
		{
			var sphereFeature = component.RootNode.RootFeature.CreateFeature<ISphereFeature>();
			sphereFeature.SetName("SafetySphere");

			// Only the radius and visibility stay editable; every other sphere property is hidden
			// from the user.
			var invisibleProperties = sphereFeature.PropertyNames.Where(name => !name.Equals(RadiusPropertyName) && !name.Equals("Visible"));
			foreach (var invisibleProperty in invisibleProperties)
			{
				sphereFeature.GetProperty(invisibleProperty).IsVisible = false;
			}

			// New spheres start with a radius of 250 in the property's own units.
			sphereFeature.GetProperty(RadiusPropertyName).Value = 250.0.ToString(CultureInfo.InvariantCulture);

			var disabledMaterial = IoC.Get<ISphereFeatureMaterial>().DisabledSphereMaterial;
			sphereFeature.SetPropertyValues(new List<Tuple<string, object>>
				{
					new Tuple<string, object>("Material", disabledMaterial)
				});

			// The sphere is rebuilt after the radius and material are set, so it is displayed with
			// these values.
			sphereFeature.Rebuild();

			return new ToolSphereTemplateWrapper(sphereFeature);
		}

		/// <summary>
		/// Wraps a given sphere feature as a safety tool sphere template.
		/// </summary>
		/// <param name="sphereFeature">The sphere feature representing the tool sphere template.</param>
		public static IToolSphereTemplateWrapper WrapFeature(ISphereFeature sphereFeature)
		{
			return new ToolSphereTemplateWrapper(sphereFeature);
		}

		private static void SetSafetyToolDataProperty(IPropertyContainer propertyContainer)
		{
			var property = propertyContainer.GetProperty(SafetyToolSpherePropertyName) ?? propertyContainer.CreateProperty(typeof(bool), PropertyConstraintType.Const, SafetyToolSpherePropertyName);
			property.Value = true;
			property.IsVisible = false;
		}

		#endregion
	}
}
