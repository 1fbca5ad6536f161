/*
 * Declares a shared contextual ribbon tab group keyed by its own class name, with a localized
 * caption and a fixed base colour, and reports it as not visible.
 */
using System.ComponentModel.Composition;
using System.Windows.Media;
using LanviTix.Programming.Properties;
using TelveVo.UX.Shared;

namespace LanviTix.Programming.Commands
{
    [Export(typeof(IContextualTabGroup))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    internal class ContextualKrlTabGroup : IContextualTabGroup
    {
        public static readonly string TabGroupKey = nameof(ContextualKrlTabGroup);

        public string Key => TabGroupKey;

        public string Caption => Resources.ContextualKrlTabGroupHeader;

        public bool IsVisible => false;

        public Color? BaseBackColor => Colors.MediumVioletRed;

        /// <summary>
        /// Holds whatever object the ribbon host assigns; setting it has no side effects here.
        /// </summary>
        public object IgContextualTabGroup { get; set; }
    }
}
