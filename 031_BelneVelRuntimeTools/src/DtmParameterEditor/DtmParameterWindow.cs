using System;
using Syritia.Fdt.Container;
using BelneVel.RuntimeTools.Common;

namespace BelneVel.RuntimeTools.DtmParameterEditor
{
    /// <summary>
    /// Shows a DTM's parameters as XML; an edited text is handed back to the DTM with Apply.
    /// </summary>
    public static class DtmParameterWindow
    {
        public static void Show(IDtmProxy dtmProxy)
        {
            if (dtmProxy == null)
            {
                throw new ArgumentNullException(nameof(dtmProxy));
            }

            using (var form = new XmlTextForm("DTM parameters: " + dtmProxy.Name, dtmProxy.GetParametersAsString(), dtmProxy.SetParameters))
            {
                form.ShowDialog();
            }
        }
    }
}
