/*
 * A WinForms tab control that lists its DTM tab pages and disposes them with itself; selection
 * members are passed to the base TabControl.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Collections.ObjectModel;

namespace BelneVel.Dtms.Base.UserInterface
{
    public class DtmTabControl : TabControl, IDtmTabControl
    {
        public ReadOnlyCollection<IDtmTabPage> DtmPages
        {
            // A new snapshot is built on each access and skips pages that are not IDtmTabPage.
            get { return TabPages.OfType<IDtmTabPage>().ToList().AsReadOnly(); }
        }

        protected override void Dispose(bool disposing)
        {
            foreach (var item in DtmPages)
            {
                item.Dispose();
            }
            base.Dispose(disposing);
        }

        #region IDtmTabControl Members

        event EventHandler IDtmTabControl.SelectedIndexChanged
        {
            add { base.SelectedIndexChanged += value; }
            remove { base.SelectedIndexChanged -= value; }
        }

        int IDtmTabControl.SelectedIndex
        {
            get { return base.SelectedIndex; }
            set { base.SelectedIndex = value; }
        }
        #endregion
    }
}
