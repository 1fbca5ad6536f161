using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.KrcTypes;
using System.Globalization;
namespace BelneVel.MadaConfiguration.Parameters
{
	/// <summary>
	/// Defines all workspace relevant properties in one place.
	/// </summary>
	public class AxesWorkspace : NodeParameters, IAxesWorkspace 
	{
		public AxesWorkspace(IPropertiesAccessor propertiesAccessor, IAccessRightsManager accessRightsManager, IEnvironmentContext context)
			: base(propertiesAccessor, accessRightsManager, context)
		{
		}

		#region Axes workspaces
		private IProperty<int> workspaceNumber;
		private IProperty<string> name;
		private IProperty<BoxMode> mode;

		/// <summary>
		/// Index of the workspace record in the structure: robot workspaces are identified by numbers 1-n.
		/// </summary>
		public IProperty<int> WorkspaceNumber
		{
			get
			{
				// The description is created on first access and cached in the field, so later
				// reads return the same instance; an empty path prefix resolves the key relative
				// to the node's own root.
				return this.workspaceNumber ?? (this.workspaceNumber = this.GetPropertyDescription<int>(string.Empty, "WorkspaceNumber"));
			}
		}

		/// <summary>
		/// Name of the axes workspace.
		/// </summary>
		public IProperty<string> Name
		{
			get
			{
				return this.name ?? (this.name = this.GetPropertyDescription<string>(string.Empty, "Name"));
			}
		}

		/// <summary>
		/// Mode of the axes workspace.
		/// </summary>
		public IProperty<BoxMode> Mode
		{
			get
			{
				return this.mode ?? (this.mode = this.GetPropertyDescription<BoxMode>(string.Empty, "Mode"));
			}
		}
		#endregion Axes workspaces

		/// <summary>
		/// Missing values print as "[NotExists]" instead of reading Value, and the number uses
		/// invariant culture so the text does not change with the UI locale.
		/// </summary>
		public override string ToString()
		{
			return string.Format("Name: {0}, WorkspaceNumber: {1}, Mode: {2}",
				Name.Exists ? Name.Value : "[NotExists]",
				WorkspaceNumber.Exists ? WorkspaceNumber.Value.ToString(CultureInfo.InvariantCulture) : "[NotExists]",
				Mode.Exists ? Mode.Value.ToString() : "[NotExists]");
		}
	}
}
