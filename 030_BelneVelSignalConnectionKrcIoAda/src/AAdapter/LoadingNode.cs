/*
 * A placeholder tree item shown while the hardware structure loads. It has a fixed name and icon,
 * no sub items and IOType.None, plus a list of virtual signals. AddVirtualSignal returns an
 * existing signal with the same full name, compared case-insensitively and culture-invariantly, or
 * else creates a DummySignal. VirtualSignals is a read-only view over the same inner list, so
 * signals added or removed through the methods show up in it.
 */
using System.Linq;
using System.Collections.Generic;
using JetBrains.Annotations;
using Syritia.Components;
using Syritia.SignalConnection;


namespace BelneVel.SignalConnection.KrcIoAdapter.AAdapter
{
	#region Summary

	/// <summary>
	/// LoadingNode is a Visual Node helping while loading the hardware structure to provide the minimum tree UI support
	/// </summary>

	#endregion


	public class LoadingNode : ITreeItem
	{
		#region Constructors / Destructors

		/// <summary>
		/// Takes the display name from the resource string AAdapter.Loading and uses the refresh
		/// icon.
		/// </summary>
		public LoadingNode([NotNull] ICommonResourceService2 resourceService) : this(resourceService.GetString("AAdapter.Loading"), "ToolbarRefresh.Icon") { }

		public LoadingNode([NotNull] string displayName, [NotNull] string iconName)
		{
			DisplayName                   = displayName;
			IconName                      = iconName;
			Tag                           = null;
			SubItems                      = new ITreeItem[0];
			SignalTypes                   = IOType.None;

			InnerSignalsList              = new List<IIOSignal>();
			VirtualSignals                = new System.Collections.ObjectModel.ReadOnlyCollection<IIOSignal>(InnerSignalsList);
		}

		#endregion


		#region ITreeItem

		#region Visual Items

		[NotNull]
		public string DisplayName { get; private set; }

		[NotNull]
		public string IconName { get; private set; }

		[NotNull]
		public IEnumerable<ITreeItem> SubItems { get; private set; }

		public IOType SignalTypes { get; private set; }


		[CanBeNull]
		public IList<IIOSignal> VirtualSignals { get; private set; }

		#endregion


		#region User Defined Data

		public object Tag { get; set; }

		#endregion
		#endregion


		#region Public Methods

		public IIOSignal AddVirtualSignal([NotNull] string providerSystemName, [NotNull] string signalFullName)
		{
			// Find the signal
			var    signal     = InnerSignalsList.FirstOrDefault(s => s.FullName.Equals(signalFullName, System.StringComparison.InvariantCultureIgnoreCase));

			if (signal != null)
			{
				return signal;
			}

            // The short name is the last segment after forward or back slashes. Example:
            // "Bus/Dev\In1" gives "In1", and a name with no separator is used whole.
            var    name         = signalFullName.Replace('/', '\\').Split('\\');


            signal = new DummySignal(name[name.Length - 1], signalFullName, providerSystemName, IecType.None, IOType.None);
			InnerSignalsList.Add(signal);


			return signal;
		}


		/// <summary>
		/// Removes at most one signal. Only AddVirtualSignal adds to the inner list, and it never
		/// adds a second signal with an equal full name, so there is never more than one match.
		/// </summary>
		public void RemoveVirtualSignal([NotNull] string signalFullName)
		{
			// Find the signal
			var       signal     = InnerSignalsList.FirstOrDefault(s => s.FullName.Equals(signalFullName, System.StringComparison.InvariantCultureIgnoreCase));

			if (signal != null)
			{
				InnerSignalsList.Remove(signal);
			}
		}


		public void ClearVirtualSignals()
		{
			InnerSignalsList.Clear();
		}

		#endregion


		#region Private Properties

		[NotNull]
		private IList<IIOSignal> InnerSignalsList { get; set; }

		#endregion
	}
}
