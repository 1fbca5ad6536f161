using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Syritia.UIFramework;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Common.ViewModel;
using BelneVel.SymbolTable.Interfaces;

namespace BelneVel.SymbolTable
{
	/// <summary>
	/// View model of the symbol table editor: the resource lists (groups) of the active controller and, for
	/// the selected group, one entry per element with its user texts in two cultures side by side.
	/// </summary>
	public class SymbolTableViewModel : ViewModelBase, ISymbolTableViewModel
	{
		private IResourceListDescription selectedGroup;
		private CultureInfo firstCulture = CultureInfo.CurrentUICulture.IsNeutralCulture ? CultureInfo.CurrentUICulture : CultureInfo.CurrentUICulture.Parent;
		private CultureInfo secondCulture = CultureInfo.GetCultureInfo("en");

		/// <summary>
		/// Initializes a new instance of the <see cref="SymbolTableViewModel"/> class.
		/// </summary>
		public SymbolTableViewModel()
			: base("SymbolTable")
		{
		}

		/// <summary>
		/// Gets the controller whose symbol table is shown: the active device controller.
		/// </summary>
		public IDeviceController Controller
		{
			get
			{
				var uiFramework = this.GetService(typeof(IUIFramework2)) as IUIFramework2;
				return uiFramework?.GetContext("BelneVel.ActiveDeviceController")?.Value as IDeviceController;
			}
		}

		/// <summary>
		/// Gets the resource lists of the controller.
		/// </summary>
		public IList<IResourceListDescription> Groups
		{
			get { return this.Controller?.Resources.ToList() ?? new List<IResourceListDescription>(); }
		}

		/// <summary>
		/// Gets or sets the resource list whose entries are shown; the first one until another is chosen.
		/// </summary>
		public IResourceListDescription SelectedGroup
		{
			get { return this.selectedGroup != null && this.Groups.Contains(this.selectedGroup) ? this.selectedGroup : this.Groups.FirstOrDefault(); }
			set
			{
				this.selectedGroup = value;
				this.FirePropertyChanged("SelectedGroup", "Entries");
			}
		}

		/// <summary>
		/// Gets the entries of the selected group.
		/// </summary>
		public IList<SymbolTableEntryViewModel> Entries
		{
			get
			{
				var group = this.SelectedGroup;
				return group == null
					? new List<SymbolTableEntryViewModel>()
					: group.Items.Select(element => new SymbolTableEntryViewModel(this, element)).ToList();
			}
		}

		/// <summary>
		/// Gets or sets the culture of the first description column.
		/// </summary>
		public CultureInfo FirstCulture
		{
			get { return this.firstCulture; }
			set
			{
				this.firstCulture = value;
				this.FirePropertyChanged("FirstCulture", "Entries");
			}
		}

		/// <summary>
		/// Gets or sets the culture of the second description column.
		/// </summary>
		public CultureInfo SecondCulture
		{
			get { return this.secondCulture; }
			set
			{
				this.secondCulture = value;
				this.FirePropertyChanged("SecondCulture", "Entries");
			}
		}

		/// <summary>
		/// Gets the cultures offered for the columns: the languages of the solution.
		/// </summary>
		public IList<CultureInfo> Cultures
		{
			get
			{
				var store = this.GetService(typeof(Syritia.ObjectStore.IObjectStore)) as Syritia.ObjectStore.IObjectStore;
				return store?.Solution.Languages ?? new List<CultureInfo>();
			}
		}
	}
}
