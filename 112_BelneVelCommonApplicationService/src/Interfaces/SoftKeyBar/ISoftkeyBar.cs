/*
 * A named bar of soft keys that belongs to a set. Keys are looked up by ID, and the bar can be
 * shown at a named bar view or at the site mapped to a view, then hidden again. Update refreshes
 * either all of its keys or only some of them, as the flag chooses.
 */
using System;
using System.Collections.Generic;
using BelneVel.CoreUtil.Attributes;
using BelneVel.Common.ViewModel;

namespace BelneVel.Common.ApplicationServices.Interfaces.SoftKeyBar
{
    public interface ISoftkeyBar
    {
        ISoftkeyBarSet OwnerSoftkeyBarSet { get; }
        String BarID { get; }
        IList<ISoftkey> Softkeys { get; }

        ISoftkey GetSoftkey(String id);
        Boolean ContainsSoftkey(String id);
        Boolean IsDisposed { get; }

        void Show(String softkeyBarViewName);
        void ShowForView(IView mappedView);
        void Hide();
        Boolean IsShown { get; }
        void Update(Boolean all);

        Object Tag { [return: CanBeNull] get; [param: CanBeNull] set; }
    }
}
