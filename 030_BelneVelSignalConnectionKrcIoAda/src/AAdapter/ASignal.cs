using System.ComponentModel;
using System.Xml.Serialization;
using JetBrains.Annotations;

using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.SignalConnection;
using static Syritia.SignalConnection.ConnectionControlColumn;

using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.Logging;
using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.Common.Enums;
using BelneVel.SignalConnection.Common.KrcSpecific;



namespace BelneVel.SignalConnection.KrcIoAdapter.AAdapter
{
	#region Summary


    /// <summary>
    /// Base class of the signals held by the tree items of an adapter.
    /// The signal properties can be saved to and loaded from the object store.
    /// </summary>



	#endregion




	public abstract class ASignal<T> : ISignalBase
		where T : ASignal<T>
    {
        #region Constructors

		/// <summary>
		/// Main constructor. The stored type is widened or narrowed to usedBitWidth. For example,
		/// Digital with 16 bits becomes Word and Signed with 8 bits becomes SInt. A width of 0
		/// keeps dataType as given.
		/// </summary>
		protected ASignal ([NotNull] IecType dataType,
			[CanBeNull] string description,
			[NotNull] string fullName,
			IOType ioType,
			[NotNull] string name,
			[NotNull] string signalProviderSystemName,
			int usedBitWidth,
			[NotNull] string displayAddress,
			bool isSafeSignal)
		{
			DataType               = dataType.Adjust(usedBitWidth);
			this.Description       = description;
            this.DisplayAddress     = displayAddress;
			this.FullName          = fullName;
			this.IOType            = ioType;
			this.Name              = name;
			this.SignalProviderSystemName = signalProviderSystemName;
			this.UsedBitWidth      = usedBitWidth;
            this.IsSafeSignal = isSafeSignal;
		}

        /// <summary>
        /// Takes the declaration's own fields, then sets the four values the declaration does not
        /// carry. DataType is copied from the declaration here, with no bit width adjustment.
        /// </summary>
        /// <summary>
        /// A signal of a controller resource: its bit width follows from its data type, it has no address of its own.
        /// </summary>
        protected ASignal([NotNull] IecType dataType,
            [CanBeNull] string description,
            [NotNull] string fullName,
            IOType ioType,
            [NotNull] string name,
            [NotNull] string signalProviderSystemName,
            Connectivity connectivity)
            : this(dataType, description, fullName, ioType, name, signalProviderSystemName, 0, string.Empty, false)
        {
            this.Connectivity = connectivity;
        }

        /// <summary>How the signal keeps its connections.</summary>
        [XmlIgnore]
        public Connectivity Connectivity { get; private set; }

        protected ASignal([NotNull] ISignalDeclaration signal, [NotNull] string signalProviderSystemName, [NotNull] string fullName, int usedBitWidth, bool isSafeSignal)
            : this(signal)
        {
            SignalProviderSystemName = signalProviderSystemName;
            FullName = fullName;
            UsedBitWidth = usedBitWidth;
            IsSafeSignal = isSafeSignal;
        }

        /// <summary>
        /// Reads back what SaveProperties wrote, using the same keys. Missing values default to the
        /// domain object's Name for FullName, 0 for UsedBitWidth and false for IsSafeSignal.
        /// </summary>
        protected ASignal([NotNull] AAdapter<T> owner, [NotNull] ISignalDeclaration signal)
            : this(signal)
        {
            SignalProviderSystemName = owner.SystemName;
            FullName = owner.AtomsServices.GetOptionalProperty(signal, "FullName", signal.Name);
            UsedBitWidth = owner.AtomsServices.GetOptionalProperty(signal, "UsedBitWidth", 0);
            IsSafeSignal = owner.AtomsServices.GetOptionalProperty(signal, "IsSafeSignal", false);
        }

        /// <summary>
        /// Shared part of the declaration based constructors. It sets only the fields held by the
        /// declaration itself, so the calling constructor must set the remaining ones.
        /// </summary>
        ASignal([NotNull] ISignalDeclaration signal)
		{
			DataType               = signal.IecType.ToSignalConnection();
			this.Description       = signal.Description;
			this.DisplayAddress    = signal.Address;
			this.IOType            = signal.IOType.ToSignalConnection();
			this.Name              = signal.DisplayName;
		}
        #endregion


        #region ISignalBase

		#region Data

		/// <summary>
		/// Kept out of XML serialization. These values are persisted through the signal declaration
		/// and SaveProperties instead.
		/// </summary>
		[XmlIgnore]
		public IecType DataType { get; internal set; }

		[XmlIgnore]
		public string Description { get; internal set; }

		[XmlIgnore]
		public string DisplayAddress { get; internal set; }

		[XmlIgnore]
		public string FullName { get; protected set; }

		[XmlIgnore]
		public IOType IOType { get; internal set; }

        [XmlIgnore]
        public bool IsSafeSignal { get; internal set; }

		[XmlIgnore]
		public string Name { get; private set; }

		[XmlIgnore]
		public string SignalProviderSystemName { get; private set; }

		[XmlIgnore]
		public int UsedBitWidth { get; private set; }

		#endregion

        #endregion


        #region Public Methods

        /// <summary>
        /// Stores only the values a signal declaration has no field for. The key names must match
        /// those read in the owner based constructor, or loaded signals fall back to the defaults.
        /// </summary>
        public virtual void SaveProperties(AAdapter<T> owner, IDomainObject storage)
        {
            owner.AtomsServices.CreateProperty(storage, "FullName", FullName);
            owner.AtomsServices.CreateProperty(storage, "UsedBitWidth", UsedBitWidth);
            owner.AtomsServices.CreateProperty(storage, "IsSafeSignal", IsSafeSignal);
        }

        #endregion


        #region IDisposable

        public abstract bool CanDelete { get; }

		public abstract bool CanEdit { get; }

		public abstract bool CanSplit { get; }

		public abstract bool Persist { get; }


		/// <summary>
		/// Set once Dispose has run, so derived classes can check it.
		/// </summary>
		protected bool disposed = false;

		public void Dispose()
		{
			Dispose(true);
			// Take yourself off the Finalization queue
			// to prevent finalization code for this object
			// from executing a second time.
			System.GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			// Protected implementation of Dispose pattern.
			disposed = true;
		}
		#endregion
	}
}
