using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.Serialization;
using Syritia.Fdt.Mediator;
using Syritia.ObjectStore;
using Syritia.ObjectStoreUI.StructureProvider;
using Syritia.Tool;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces.CellServices;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.Logging;
using BelneVel.Templates;



namespace BelneVel.TreeViews.Nodes.HardwareView
{
	/// <summary>
	/// Representiert einen DeviceController der aber nicht mehr aktuell ist.
	/// Der DeviceController unterhalb des BaseController kann aus Kompatibilitaetsgruenden
	/// nicht entfernt werden, da dies ein sehr schwerwiegender Eingriff ist.
	/// </summary>
	internal class OutOfDateControllerNode : LandaliaTreeBaseNode, ISupportCustomDrag
	{
		#region Construction, Destruction


		/// <summary>
		/// Initialisiert eine neue Instanz der <see cref="OutOfDateControllerNode"/>-Klasse.
		/// </summary>
		/// <param name="domainObject">Das DomainObject, welches diesem Knoten zugewiesen ist</param>
		/// <param name="parentNode">Der den DomainObjects übergeordnete Knoten</param>
		public OutOfDateControllerNode(IDeviceController domainObject, NodeObject parentNode)
			: base(domainObject, parentNode)
		{
			// Online controllers are never subscribed, so Clean must skip them when unsubscribing;
			// both checks have to use the same condition.
			if (!(domainObject is IOnlineDeviceController))
			{
				domainObject.PropertyChanged += OnObjectPropertyChanged;
			}
		}


		#endregion


		#region Public Properties


		public override bool AllowRename
		{
			get { return false; }
		}


		/// <summary>
		/// Liefert den DeviceController zurück, den dieser Knoten repräsentiert.
		/// </summary>
		public IDeviceController Controller
		{
			get { return (IDeviceController)Object; }
		}


		#endregion


		#region LandaliaTreeBaseNode Overrides


		/// <summary>
		/// Liefert den Name des Knotens.
		/// </summary>
		public override string DisplayName
		{
			// Example: name "Ctrl1", type "X", empty firmware gives "Ctrl1 (X - ?)".
			get
			{
				// Erzeuge DisplayName entsprechend dem Schema "Controllername (Controllertyp - Version)".
				// Ist die Version nicht bekannt, wird '?' eingesetzt.
				return string.Format("{0} ({1} - {2})",
									 Controller.DisplayName,
									 Controller.ControllerType,
									 string.IsNullOrEmpty(Controller.FirmwareVersion) ? "?" : Controller.FirmwareVersion);
			}
		}


		/// <summary>
		/// Liefert, ob dieser Knoten bzw. das ihm zugewiesene DomainObject aktiviert ist
		/// </summary>
		public override bool Enabled
		{
			// Always disabled, and copy, cut, move, add, delete and rename are all refused, so the
			// node cannot be changed from the tree.
			get { return false; }
		}


		/// <summary>
		/// Liefert das Image für diesen Knoten.
		/// </summary>
		public override object Image
		{
			get { return ResourceService.GetIcon("KR C4 Disabled"); }
		}


		/// <summary>
		/// Liefert den Namen des Images für diesen Knoten.
		/// </summary>
		public override string ImageName
		{
			get { return "KR C4 Disabled"; }
		}


		/// <summary>
		/// Liefert, ob der Knoten kopiert werden kann.
		/// </summary>
		/// <returns>Immer false.</returns>
		public override bool CanCopy()
		{
			return false;
		}


		/// <summary>
		/// Liefert, ob der Knoten ausgeschnitten (und danach verschoben) werden kann.
		/// </summary>
		/// <returns>Immer false.</returns>
		public override bool CanCut()
		{
			return false;
		}


		/// <summary>
		/// Liefert, ob der Knoten verschoben werden kann.
		/// </summary>
		/// <param name="dataObject">Drop-Objekte</param>
		/// <param name="index">Position des Knotens</param>
		/// <returns>Immer false.</returns>
		public override bool CanMove(IDataObject dataObject, int index)
		{
			return false;
		}


		/// <summary>
		/// Liefert, ob das Objekt in der Zwischenablage als Nachfolger im Structure-Tree eingehängt
		/// werden kann.
		/// </summary>
		/// <param name="dataObject">Drop-Objekt</param>
		/// <param name="index">Position des Knotens</param>
		/// <returns>Immer false.</returns>
		public override bool CanAdd(IDataObject dataObject, int index)
		{
			return false;
		}


		/// <summary>
		/// Liefert ob der Knoten gelöscht werden kann
		/// </summary>
		/// <returns>Immer false.</returns>
		public override bool CanDelete()
		{
			return false;
		}


		#endregion


		#region Implementation of ISupportCustomDrag


		/// <summary>
		/// Erstellt das Drag-Transfer Objekt fuer Drag/Drop-Operationen
		/// </summary>
		/// <returns>Transfer-Objekt oder null falls Drag nicht unterstuetzt wird.</returns>
		public IDataObject GetDragData()
		{
			// Only online controllers can be dragged; any other controller returns null and drag
			// is not started.
			IOnlineDeviceController deviceController = Controller as IOnlineDeviceController;
			return deviceController != null ? new DataObject("BelneVel.OnlineDeviceController", deviceController) : null;
		}


		#endregion


		#region Object Event Handling


		internal override void Clean()
		{
			// Guards against a second Clean after the object was already released.
			if (Object == null)
				return;

			if (!(Object is IOnlineDeviceController))
			{
				((INotifyPropertyChanged)Object).PropertyChanged -= OnObjectPropertyChanged;
			}

			base.Clean();
		}


		protected override void OnObjectPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.OnObjectPropertyChanged(sender, e);

			// Wird der entsprechenden DeviceController nicht mehr unterstützt, ist also nicht mehr up-to-date,
			// wird der Baum des StructureProviders aktualisiert.
			if (e.PropertyName == "IsOutOfDate")
			{
				// A change of IsOutOfDate rebuilds the parent so the controller can be shown by a
				// different node type.
				RefreshParentNode(false);
			}
		}


		#endregion
	}
}
