namespace LanviTix.SafetyConfiguration.Contracts.Modeling
{
	using LanviTix.SafetyConfiguration.Contracts.Interfaces;
	using TelveVo.Create3D;

	/// <summary>
	/// Extension methods to work with safety system object wrappers.
	/// </summary>
	public static class WrapperExtensions
	{
		/// <summary>
		/// Checks if a component includes safety space data.
		/// </summary>
		/// <param name="component"></param>
		/// <remarks>
		/// Currently the safety space data is represented by a block feature which is hidden.
		/// </remarks>
		public static bool ContainsSafetySpaceData(this ISimComponent component)
		{
			const string containsSafetySpaceDataPropertyName = SpaceTemplateContainerWrapper.ContainsSafetySpaceDataPropertyName;
			var property = component.GetProperty(containsSafetySpaceDataPropertyName);
			// A property that is missing or does not hold a bool counts as false rather than
			// throwing.
			if (property?.Value is bool data)
			{
				return data;
			}

			return false;
		}

		/// <summary>
		/// Checks if a component includes safety tool data.
		/// </summary>
		/// <param name="component"></param>
		/// <remarks>
		/// Currently the safety tool data is represented by a frame feature and sphere features which are hidden.
		/// </remarks>
		public static bool ContainsSafetyToolData(this ISimComponent component)
		{
			const string containsSafetyToolDataPropertyName = ToolComponentTemplateWrapper.ContainsSafetyToolDataPropertyName;
			var property = component.GetProperty(containsSafetyToolDataPropertyName);
			if (property?.Value is bool data)
			{
				return data;
			}

			return false;
		}

		/// <summary>
		/// Checks if the given feature is a cartesian safety space template feature.
		/// </summary>
		/// <param name="feature"></param>
		public static bool IsCartesianSafetySpaceTemplate(this IFeature feature)
		{
			// The type is checked first, so a non-block feature that carries the flag is still
			// rejected and the cast in GetCartesianSpaces cannot fail.
			if (!(feature is IBlockFeature))
			{
				return false;
			}

			// Unlike the tool markers, this flag name is not shared with the code that creates
			// space features.
			const string isCartesianSafetySpacePropertyName = "IsCartesianSafetySpace";
			var property = feature.GetProperty(isCartesianSafetySpacePropertyName);
			if (property?.Value is bool data)
			{
				return data;
			}

			return false;
		}

		/// <summary>
		/// Checks if the given feature is a tool safety sphere template feature.
		/// </summary>
		/// <param name="feature"></param>
		public static bool IsSafetyToolSphereTemplate(this IFeature feature)
		{
			// The type is checked first, so the Cast to ISphereFeature in GetSpheres only ever
			// receives sphere features.
			if (!(feature is ISphereFeature))
			{
				return false;
			}

			const string isSafetyToolSpherePropertyName = ToolSphereTemplateWrapper.SafetyToolSpherePropertyName;
			var property = feature.GetProperty(isSafetyToolSpherePropertyName);

			if (property?.Value is bool data)
			{
				return data;
			}

			return false;
		}

		/// <summary>
		/// Checks if the given feature is a tool safety tcp template feature.
		/// </summary>
		/// <param name="feature"></param>
		public static bool IsSafetyToolTcpTemplate(this IFeature feature)
		{
			// Only frame features qualify, so the cast to IFrameFeature in GetTcp never yields
			// null for a matched feature.
			if (!(feature is IFrameFeature))
			{
				return false;
			}

			const string isSafetyToolTcpPropertyName = ToolTcpTemplateWrapper.SafetyToolTcpPropertyName;
			var property = feature.GetProperty(isSafetyToolTcpPropertyName);
			if (property?.Value is bool data)
			{
				return data;
			}

			return false;
		}

		/// <summary>
		/// Wraps the given component as a safety tool.
		/// </summary>
		/// <param name="component"></param>
		public static IToolTemplateWrapper WrapSafetyTool(this ISimComponent component)
		{
			// Wrapping writes the tool-data marker onto the component, so this extension also
			// changes the component it is called on.
			return ToolComponentTemplateWrapper.WrapComponent(component);
		}

		/// <summary>
		/// Wraps the given component as a safety space container.
		/// </summary>
		/// <param name="component"></param>
		public static ISpaceTemplateContainerWrapper WrapSpaceContainer(this ISimComponent component)
		{
			// Wrapping writes the space-data marker onto the component, not just reads it.
			return SpaceTemplateContainerWrapper.WrapComponent(component);
		}
	}
}
