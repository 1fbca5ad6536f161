using System.Linq;
using TelveVo.Create3D;
using Caliburn.Micro;
using LanviTix.Programming.Statements;
using LanviTix.Programming.Statements.Commands;
using LanviTix.Utils.Utilities;

namespace LanviTix.Programming.TechnologyCore.Commands
{
	/// <summary>
	/// Base class for a statement command with a specific technology.
	/// </summary>
	/// <typeparam name="T">The statement type of the command.</typeparam>
	public abstract class CreateTechnologyStatementCommand<T> : CreateStatementCommand<T>
		where T : IStatement
	{
		/// <summary>
		/// Both services are resolved lazily from the IoC container on first access.
		/// </summary>
		private IOptionPackageInfo optionPackageInfo;
		private ITechnologyManager technologyManager;

		protected CreateTechnologyStatementCommand(string identifier, string displayName)
			: this(identifier, displayName, null, null)
		{
		}

		protected CreateTechnologyStatementCommand(string identifier, string displayName, string iconName)
			: this(identifier, displayName, null, iconName)
		{
		}

		protected CreateTechnologyStatementCommand(string identifier, string displayName, string description, string iconName)
			: base(identifier, displayName, description, iconName)
		{
			// The base stores the raw icon name; it is then replaced by a path adjusted for the
			// concrete subclass type.
			IconName = IconsHelper.GetAdjustedIconPath(iconName, GetType());
		}

		/// <summary>
		/// Gets the option package info interface.
		/// </summary>
		/// <value>The option package info.</value>
		protected IOptionPackageInfo OptionPackageInfo
		{
			get { return optionPackageInfo ?? (optionPackageInfo = IoC.Get<IOptionPackageInfo>()); }
		}

		/// <summary>
		/// Gets the technology manager.
		/// </summary>
		/// <value>The technology manager.</value>
		protected ITechnologyManager TechnologyManager
		{
			get { return technologyManager ?? (technologyManager = IoC.Get<ITechnologyManager>()); }
		}

		public override bool CanExecute()
		{
			if (!base.CanExecute())
				return false;

			ISimComponent activeComponent = ProgrammingContext.ActiveComponent;
			if (activeComponent == null || !activeComponent.IsValid)
				return false;

			string technologyName = GetTechnologyName();
			// A command with no associated technology needs no installed option and is enabled
			// once a valid component is active.
			if (string.IsNullOrWhiteSpace(technologyName))
				return true;

			return OptionPackageInfo.IsOptionInstalled(activeComponent, technologyName);
		}

		/// <summary>
		/// Retrieve the technology name for this command instance.
		/// </summary>
		/// <returns>The technology name or <c>null</c> if there is none.</returns>
		protected virtual string GetTechnologyName()
		{
			// The attribute lookup is inherited, so a subclass without its own attribute uses a
			// base class's technology; the first match wins.
			return (GetType().GetCustomAttributes(typeof(AssociatedTechnologyAttribute), true).FirstOrDefault()
				as AssociatedTechnologyAttribute)?.TechnologyName;
		}
	}
}
