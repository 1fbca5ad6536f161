/*
 * Wraps a simulation component as a safety tool template: a TCP frame feature plus sphere
 * features, each flagged by a hidden bool property. Wrapping marks the component with a hidden
 * ContainsSafetyToolData property. ApplyTo writes the template TCP position to the destination
 * tool's TCP. It then adds or deletes destination spheres until their count matches the templates,
 * and writes position, radius and monitoring to each pair by index.
 */
namespace LanviTix.SafetyConfiguration.Contracts.Modeling
{
	using System.Collections.Generic;
	using System.Linq;
	using Caliburn.Micro;
	using LanviTix.SafetyConfiguration.Contracts.Interfaces;
	using LanviTix.SafetyConfiguration.Contracts.ToolMonitoring;
	using TelveVo.Create3D;

	internal class ToolComponentTemplateWrapper : IToolTemplateWrapper, IComponentTemplateWrapper
	{
		#region Constants

		/// <summary>
		/// Shared with WrapperExtensions.ContainsSafetyToolData, so the two must use the same
		/// property name.
		/// </summary>
		internal const string ContainsSafetyToolDataPropertyName = "ContainsSafetyToolData";

		#endregion

		#region Fields

		private readonly ISimComponent component;

		#endregion

		#region Constructors

		private ToolComponentTemplateWrapper(ISimComponent component)
		{
			this.component = component;

			SetSafetyToolDataProperty(component);
		}

		#endregion

		#region Implementation of IToolTemplateWrapper

		/// <inheritdoc cref="IToolTemplateWrapper.CreateSphere"/>
		public IToolSphereTemplateWrapper CreateSphere()
		{
			return ToolSphereTemplateWrapper.CreateNewTemplateSphere(component);
		}

		/// <inheritdoc cref="IToolTemplateWrapper.CreateTcp"/>
		public IToolTcpTemplateWrapper CreateTcp()
		{
			return ToolTcpTemplateWrapper.CreateNewTemplateTcp(component);
		}

		/// <inheritdoc cref="IToolTemplateWrapper.GetSpheres"/>
		public IEnumerable<IToolSphereTemplateWrapper> GetSpheres()
		{
			return component.Features
				.Where(f => f.IsSafetyToolSphereTemplate())
				.Cast<ISphereFeature>()
				.Select(ToolSphereTemplateWrapper.WrapFeature);
		}

		/// <inheritdoc cref="IToolTemplateWrapper.GetTcp"/>
		public IToolTcpTemplateWrapper GetTcp()
		{
			// IsSafetyToolTcpTemplate only accepts frame features, so the cast succeeds whenever a
			// match exists. Without a match the method returns null.
			var frameFeature = component.Features.FirstOrDefault(f => f.IsSafetyToolTcpTemplate())
								as IFrameFeature;

			return frameFeature == null ? null : ToolTcpTemplateWrapper.WrapFeature(frameFeature);
		}

		/// <inheritdoc cref="IToolTemplateWrapper.ApplyTo(uint,string)"/>
		public void ApplyTo(uint destinationToolNumber, string destinationControllerId)
		{
			var toolMonitoringAppService = IoC.Get<IToolMonitoringAppServiceOptionProxy>();
			var sphereMonitoringAppService = IoC.Get<IToolMonitoringSpheresAppServiceOptionProxy>();

			var tcpTemplate = GetTcp();
			// Without a TCP template the destination TCP is left unchanged, but the spheres are
			// still applied.
			if (tcpTemplate != null)
			{
				var sphereTemplatePosition = tcpTemplate.GetPosition();
				toolMonitoringAppService.SetTcp(sphereTemplatePosition.X, sphereTemplatePosition.Y, sphereTemplatePosition.Z, destinationToolNumber, destinationControllerId);
			}

			var sphereTemplates = GetSpheres();
			if (sphereTemplates == null)
			{
				return;
			}

			// The list is built once, so the count and the indexing below see the same features.
			var spheresToApply = sphereTemplates.ToList();
			if (!spheresToApply.Any())
			{
				// With no sphere templates the destination spheres stay as they are.
				return;
			}
			// This is the existing count minus the template count. With 2 existing and 5 templates
			// it is -3, so the first loop adds 3 spheres. With 6 existing it is 1, so the second
			// loop deletes one. When the counts are equal, neither loop runs.
			var sphereCountToCreate = sphereMonitoringAppService.GetSphereIds(destinationToolNumber, destinationControllerId).Count() - spheresToApply.Count;
			for (int i = sphereCountToCreate; i < 0; i++)
			{
				sphereMonitoringAppService.AddSphere(destinationToolNumber, destinationControllerId);
			}

			for (int i = sphereCountToCreate; i > 0; i--)
			{
				// The ids are read again on each pass, so every iteration deletes the current last
				// sphere.
				sphereMonitoringAppService.DeleteSphere(sphereMonitoringAppService.GetSphereIds(destinationToolNumber, destinationControllerId).Last(), destinationToolNumber, destinationControllerId);
			}

			// The ids are read after resizing. Template i is then paired with the i-th id.
			var sphereIds = sphereMonitoringAppService.GetSphereIds(destinationToolNumber, destinationControllerId).ToList();

			for (int i = 0; i < spheresToApply.Count; i++)
			{
				var sphereTemplatePosition = spheresToApply[i].GetPosition();
				var sphereTemplateRadius = spheresToApply[i].GetRadius();

				sphereMonitoringAppService.SetSphereRadius(sphereTemplateRadius, sphereIds[i], destinationToolNumber, destinationControllerId);
				sphereMonitoringAppService.SetSpherePosition(sphereTemplatePosition.X, sphereTemplatePosition.Y, sphereTemplatePosition.Z, sphereIds[i], destinationToolNumber, destinationControllerId);
				// Monitoring is switched on for every sphere that receives template values.
				sphereMonitoringAppService.SetSphereMonitoring(true, sphereIds[i], destinationToolNumber, destinationControllerId);
			}
		}

		/// <inheritdoc cref="ICreateAndSelect.Select"/>
		public void Select()
		{
			IoC.Get<ISelectionManager>().SetSelection(component);
		}

		#endregion

		#region Methods

		/// <summary>
		/// Wraps a given component as a safety tool container.
		/// </summary>
		/// <param name="component"></param>
		public static IToolTemplateWrapper WrapComponent(ISimComponent component)
		{
			return new ToolComponentTemplateWrapper(component);
		}

		private static void SetSafetyToolDataProperty(IPropertyContainer propertyContainer)
		{
			// An existing property is reused; otherwise a constant bool property is created.
			// Either way it is set true and hidden.
			var property = propertyContainer.GetProperty(ContainsSafetyToolDataPropertyName) ?? propertyContainer.CreateProperty(typeof(bool), PropertyConstraintType.Const, ContainsSafetyToolDataPropertyName);
			property.Value = true;
			property.IsVisible = false;
		}

		#endregion
	}
}
