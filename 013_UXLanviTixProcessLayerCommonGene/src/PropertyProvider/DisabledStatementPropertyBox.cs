/*
 * Shows a disabled statement's properties as one important-info box whose text explains which
 * add-on is disabled.
 */
using LanviTix.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Caliburn.Micro;
using LanviTix.Properties.Editors.ActionBar.Data;
using LanviTix.Utils.Disposables;
using LanviTix.Utils.Utilities;
using TelveVo.UX.Shared;
using UX.LanviTix.ProcessLayer.Common.General.Properties;

namespace UX.LanviTix.ProcessLayer.Common.General.PropertyProvider
{
    public class DisabledStatementPropertyBox : Disposable, IPropertyBox, IPropertyProvider, INotifyPropertyCollectionChanged
    {
        public event EventHandler PropertyCollectionChanged;

        public DisabledStatementPropertyBox(string nameOfDisabledAddOn)
        {
            // The add-on name fills the placeholder in the localized reason text; Message can
            // still be replaced later.
            Message = string.Format(Resources.ReasonForDisabledView, nameOfDisabledAddOn);
        }

        public IEnumerable<IPropertyDescriptor> GetProperties()
        {
            // The box reads Message through a lambda each time it is evaluated, so it shows the
            // current value rather than a copy.
            yield return PropertyDescriptorMetadata.UseInfoBox(PropertySetup.For("DisabledStatementPropertyBox", () => Message), InfoTextStyle.ImportantInfo);
        }

        public string Message { get; set; }
    }
}
