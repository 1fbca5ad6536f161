/*
 * Builds a DTM diagnostics page whose single CoE tab hosts a CoEDictionary and fills it with the
 * device's CoE object dictionary. When the page is attached, the tab's controls are enabled only
 * if the device supports CoE, and an upload starts at once; the update button starts further
 * uploads. Each upload runs on its own thread inside a progress dialog and disables the button
 * while it runs. It passes every returned entry to CoEDictionary.Set, which marshals to the UI
 * thread.
 */
namespace BelneVel.Dtms.EtherCat.UserInterface
{
    using Syritia.Fdt.Container;
    using BelneVel.Dtms.Base.Attributes;
    using BelneVel.Dtms.Base.Base;
    using BelneVel.Dtms.Base.UserInterface;
    using BelneVel.Dtms.Common;
    using BelneVel.Dtms.EtherCat.Ctk;
    using BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Windows.Forms;

    [ToolboxItem(false)]
    [Guid("CE742159-D877-499d-A304-0944EDA424B7")]
    [ComVisible(true)]
    [FunctionAttribute(FdtStandardFunction.DownloadFromDevice, States = DtmStates.Offline)]
    public class DeviceDiagnostics : DtmUserInterfaceBase
    {
        /// <summary>
        /// Stays true until an upload returns a list. It selects the second argument of GetCoeOd:
        /// true for the first load and false afterwards.
        /// </summary>
        bool _firstLoad = true;

        Device Device { get; set; }

        DtmTabPage CoETab { get; set; }
        CoEDictionary CoEDictionary { get; set; }

        protected override void InitializeFields()
        {
            CoETab = CreateTab("ecat_CoE");
            CoEDictionary = CoETab.Create<CoEDictionary>();
            CoEDictionary.UpdateButton.Click += (sender, e) => StartUpdate();
            HideDefaultButtons = true;
        }

        protected override void AttachToDtm(IDtmBase dtm)
        {
            // The owning DTM must be a GenericEtherCatDeviceDtm; StartUpdate and UploadCoe cast
            // Owner the same way.
            var deviceDtm = (GenericEtherCatDeviceDtm)dtm;
            Device = deviceDtm.EtherCatDeviceDescription;
            var supportCoE = deviceDtm.EcDeviceDtm.IsSupported(EFeature.ECoe, true);
            foreach (Control control in CoETab.Controls)
            {
                control.Enabled = supportCoE;
            }
            StartUpdate();
        }

        protected override void DetachFromDtm()
        {
            Device = null;
        }

        /// <summary>
        /// The lock covers only the support check and the thread start; the upload itself runs
        /// outside it.
        /// </summary>
        void StartUpdate()
        { lock( this )
          { if (((GenericEtherCatDeviceDtm)Owner).EcDeviceDtm.IsSupported(EFeature.ECoe, true))
            { CoEDictionary.SetButtonEnabled(false);
              new Thread(UploadCoe).Start();
            }
          }
        }

        void UploadCoe()
        {
          GenericEtherCatDeviceDtm dtm = (GenericEtherCatDeviceDtm)Owner;
          Syritia.Fdt.Container.TopologyScan.States.IScanState state = ((ISyritiaFdtContainer)Owner.Container).TopologyScanState;
          
          List<EcCoeOdEntry> odEntries = null;
          // A false result from Progress.Show is taken as a cancel. The delegate fills odEntries
          // while the dialog is shown.
          bool              cancelled = !Ctk.Progress.Show( state, "Uploading CoeOD ...", delegate
                                                                                      {
                                                                                        odEntries = _firstLoad ? dtm.EcDeviceDtm.GetCoeOd( true, true ) : dtm.EcDeviceDtm.GetCoeOd( true, false );
                                                                                      } );
          // After a cancel the button is enabled again so another upload can be started.
          if( cancelled )
          { CoEDictionary.SetButtonEnabled( true );
            return;
          }

          // A null result keeps _firstLoad set, so the next
          // upload is still treated as the first.
          if( odEntries != null )
          { _firstLoad = false;
            foreach( EcCoeOdEntry key in odEntries )
              CoEDictionary.Set( key.Index, key.SubIndex, key.Name, key.Value, key.Comment );
          }
          CoEDictionary.SetButtonEnabled( true );
        }
    }
}
