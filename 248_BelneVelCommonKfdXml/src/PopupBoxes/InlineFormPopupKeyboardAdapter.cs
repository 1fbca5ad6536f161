using System;
using BelneVel.Common.KfdXml.InlineForms;

namespace BelneVel.Common.KfdXml.PopupBoxes
{
    /// <summary>
    /// Links an inline form control to the pop-up keyboard service of its site.
    /// </summary>
    public class InlineFormPopupKeyboardAdapter
    {
        public InlineFormPopupKeyboardAdapter(InlineFormControl control, IServiceProvider site)
        {
            this.Control = control;
            this.Site = site;
        }

        public InlineFormControl Control { get; }

        public IServiceProvider Site { get; }
    }
}
