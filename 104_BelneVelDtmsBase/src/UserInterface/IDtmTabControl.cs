/*
 * Exposes the tab pages read-only, along with a settable selected index and an event raised when
 * that index changes.
 */
using System;
using System.Collections.ObjectModel;

namespace BelneVel.Dtms.Base.UserInterface
{
    public interface IDtmTabControl
    {
        event EventHandler SelectedIndexChanged;

        ReadOnlyCollection<IDtmTabPage> DtmPages { get; }

        int SelectedIndex { get; set; }
    }
}
