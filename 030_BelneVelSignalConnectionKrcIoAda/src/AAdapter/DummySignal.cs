/*
 * A plain IIOSignal whose properties can all be set, with no behaviour of its own. Each
 * constructor fills every property and uses empty strings, IecType.None, IOType.None, a bit width
 * of zero and false for values it does not take, so no property starts out null.
 */
using JetBrains.Annotations;
using Syritia.Fdt.Container;
using Syritia.SignalConnection;


namespace BelneVel.SignalConnection.KrcIoAdapter.AAdapter
{
    public class DummySignal : IIOSignal
    {
		#region Constructors / Destructors

		/// <summary>
		/// Every property here is empty or none; a caller fills them through the setters.
		/// </summary>
		public DummySignal()
        {
			Name                          = string.Empty;
			FullName                      = string.Empty;
			Description                   = string.Empty;
			SignalProviderSystemName      = string.Empty;
			DataType                      = IecType.None;
			IOType                        = IOType.None;
			UsedBitWidth                  = 0;
            IsSafeSignal                  = false;

        }

		public DummySignal([NotNull] string name, [NotNull] string fullName, [NotNull] string signalProviderSystemName)
        {
			Name                          = name;
			FullName                      = fullName;
			SignalProviderSystemName      = signalProviderSystemName;

			Description                   = string.Empty;
			DataType                      = IecType.None;
			IOType                        = IOType.None;
			UsedBitWidth                  = 0;
            IsSafeSignal                  = false;
        }

		/// <summary>
		/// LoadingNode.AddVirtualSignal uses this overload and passes None for both types.
		/// </summary>
		public DummySignal([NotNull] string name, [NotNull] string fullName, [NotNull] string signalProviderSystemName, IecType dataType, IOType ioType)
        {
		    Name                          = name;
		    FullName                      = fullName;
		    SignalProviderSystemName      = signalProviderSystemName;
		    DataType                      = dataType;
		    IOType                        = ioType;

		    Description                   = string.Empty;
		    UsedBitWidth                  = 0;
            IsSafeSignal                  = false;
        }


        #endregion


        #region IIOSignal

		#region Signal Definition

		public string              Name { get; set; }

		/// <summary>
		/// LoadingNode looks signals up by calling FullName.Equals on each one it keeps, so a
		/// signal held there needs a non-null FullName.
		/// </summary>
		[CanBeNull]
		public string              FullName              { get; set; }

        [CanBeNull]
		public string              Description { get; set; }

		public string              SignalProviderSystemName          { get; set; }

		public IecType             DataType { get; set; }

		public IOType              IOType                { get; set; }

		public int                 UsedBitWidth          { get; set; }

        public bool                IsSafeSignal          { get; set; }

        #endregion

		#endregion
	}
}
