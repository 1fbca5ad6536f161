/*
 * Edit page for a device's EtherCAT alias address. On attach, the current address is read from the
 * DTM into AliasAddress, and the edit field created in InitializeFields is bound to that property.
 * OnApply writes the edited value back and reports failure or success through the DTM's message
 * notifier.
 */
namespace BelneVel.Dtms.EtherCat.UserInterface
{
    using System;
    using BelneVel.Dtms.Base.Attributes;
    using BelneVel.Dtms.Base.Base;
    using BelneVel.Dtms.Base.UserInterface;
    using BelneVel.Dtms.Base.UserInterface.SimpleControls;
    using BelneVel.Dtms.Common.Interfaces.EtherCat;
    using BelneVel.Dtms.EtherCat.Resources;
    using System.Runtime.InteropServices;
    using BelneVel.Dtms.Base.Notifiers;

    [Guid("e75802ce-3aca-41f5-9717-61ab664668e3")]
    public class EtherCatAliasAddress : DtmUserInterfaceBase
    {

        IDtmEditField _aliasAddressDtmEditField;
        IEtherCatAliasAddress _deviceDtm;
        DtmMessageNotifier _dtmMessageNotifier;
        IDtmTabPage mainPage;
        private string _deviceName;


        public ushort AliasAddress { get; set; }

        protected override void AttachToDtm(IDtmBase dtm)
        {
            // Kept for the success message shown by OnApply.
            _deviceName = dtm.ToString();
            _dtmMessageNotifier = dtm.DtmMessageNotifier;
            _deviceDtm = (IEtherCatAliasAddress)dtm;
            AliasAddress = _deviceDtm.ReadAliasAddress();
            // The binding names the property as text, so renaming AliasAddress requires changing
            // this string.
            _aliasAddressDtmEditField.SetReference(this, "AliasAddress");
        }

        protected override void DetachFromDtm()
        {
        }

        protected override void InitializeFields()
        {
            mainPage = CreateTab("UI_AliasAddress");
            _aliasAddressDtmEditField = mainPage.Create<IDtmEditField>("AliasAdress");
            _aliasAddressDtmEditField.ValidationErrorToolTip = EtherCatDtmResources.ecat_SetAliasAddressMessage_ValidationMessage;
        }

        protected override void OnApply()
        {
            if (!_deviceDtm.WriteAliasAddress(AliasAddress))
            {
                _dtmMessageNotifier.NotifyError("ecat_SetAliasAddressMessage_Error");
            }
            else
            {
                _dtmMessageNotifier.NotifyInfo("ecat_SetAliasAddressMessage", _deviceName);
            }
        }

    }
}
