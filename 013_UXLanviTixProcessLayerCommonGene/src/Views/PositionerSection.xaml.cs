/*
 * Keeps a weak reference to the most recently constructed section, so other code can reach it
 * through LastInstance without keeping it alive. The getter returns null once it is collected.
 */
using System;
using UX.LanviTix.ProcessLayer.Shared.Utilities;
using System.Windows.Controls;
using TelveVo.UX.Shared;

namespace UX.LanviTix.ProcessLayer.Common.General.Views
{
	public partial class PositionerSection
	{
		public PositionerSection()
		{
			InitializeComponent();
			LastInstance = this;
		}

		public static PositionerSection LastInstance
		{
			get => _lastInstance != null && _lastInstance.TryGetTarget(out var instance)
						? instance
						: null;
			private set => _lastInstance = new(value, false);
		}

		private static WeakReference<PositionerSection> _lastInstance;
	}
}
