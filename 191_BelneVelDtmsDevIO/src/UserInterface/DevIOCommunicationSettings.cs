/*
 * Builds a configuration tab with three edit fields and binds each one to a value of the attached
 * DTM. InitializeFields creates the tab and the fields, and AttachToDtm then connects them by
 * name. AttachToDtm depends on InitializeFields having run first, because the fields are null
 * until then.
 */
using System.Runtime.InteropServices;
using BelneVel.Dtms.Base;
using BelneVel.Dtms.Base.Attributes;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.HelperClasses;
using BelneVel.Dtms.Base.Interfaces;
using BelneVel.Dtms.Base.UserInterface;
using BelneVel.Dtms.Base.UserInterface.SimpleControls;
using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.DevIO.UserInterface
{
    [System.ComponentModel.ToolboxItem(false)]
    [ComVisible(true)]
    [Guid("13F75318-2A2A-4234-ACE6-8E25B0FA8DFE")]
    [FunctionAttribute(FdtStandardFunction.Configuration)]
    public class DevIOCommunicationSettings : DtmUserInterfaceBase
    {
        private IDtmTabPage masterSettingsPage;
        private IDtmEditField Port;
        private IDtmEditField RemoteIp;
        private IDtmEditField UpdateInterval;

        protected override void AttachToDtm(IDtmBase dtm)
        {
            // These names are plain strings that the compiler does not check, so each must match
            // the DTM member exactly.
            RemoteIp.SetReference(dtm, "RemoteIp");
            Port.SetReference(dtm, "Port");
            UpdateInterval.SetReference(dtm, "UpdateInterval");
        }

        protected override void DetachFromDtm()
        {
        }

        protected override void InitializeFields()
        {
            masterSettingsPage = CreateTab("UI_MasterSettings");

            RemoteIp = masterSettingsPage.Create<IDtmEditField>("UI_IP");
            Port = masterSettingsPage.Create<IDtmEditField>("UI_Port");
            UpdateInterval = masterSettingsPage.Create<IDtmEditField>("UI_UpdateInterval", "ms");
        }
    }
}
