/*
 * Models the root master node of the device tree: it has ID 0, holds the devices added under it,
 * and receives its error messages as one whole collection through the Errors setter. Setting
 * Errors or IsSelected raises PropertyChanged so a bound view refreshes.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using BelneVel.DiagnosisData.Extension;
using BelneVel.DiagnosisData.Interfaces;

namespace BelneVel.DiagnosisData {
   /// <summary>Class provides information about master instance.</summary>
   /// <seealso cref="BelneVel.DiagnosisData.Interfaces.IEcMasterDeviceInfo" />
   /// <seealso cref="System.ComponentModel.INotifyPropertyChanged" />
   [DebuggerDisplay("{DeviceName}")]
   public class EcMasterDeviceInfo : IEcMasterDeviceInfo, INotifyPropertyChanged {
      private readonly List<IEcDeviceInfo> devices;
      private bool isSelected;
      private IEnumerable<IMessage> errors;

      public EcMasterDeviceInfo( string deviceName, EcDeviceConstants.DeviceErrorStatus error) {
         DeviceName = deviceName.EncodingString();
         devices = new List<IEcDeviceInfo>();
         ID = 0;
         DevErrorStatus = error;
      }
      public ushort ID { get; }
      public string DeviceName { get; }
      public IEnumerable<IEcDeviceInfo> Devices => devices;

      /// <summary>
      /// Never assigned, so it reads as Unknown, the enum's zero value.
      /// </summary>
      public EcDeviceConstants.DeviceConfiguredStatus DevConfigStatus { get; }
      public EcDeviceConstants.DeviceErrorStatus DevErrorStatus { get; }

      public IEcDeviceDetail DeviceDetail { get; set; }

      /// <summary>
      /// Replaces the whole collection, then also notifies HasErrors, because that property is
      /// computed from Errors and a binding on it would otherwise keep its old value.
      /// </summary>
      public IEnumerable<IMessage> Errors {
         get { return errors; }
         set {
            errors = value;
            OnPropertyChanged();
            OnPropertyChanged( nameof(HasErrors) );
         }
      }

      public bool IsSelected {
         get => isSelected;
         set {
            isSelected = value;
            OnPropertyChanged();
         }
      }

      /// <summary>
      /// The master has no connections array; callers get null.
      /// </summary>
      public uint[] Connections => null;


      public void Add( IEcDeviceInfo dev ) {
         devices.Add( dev );
      }

      public object Tag { get; set; }

      public bool HasErrors => Errors != null && Errors.Any();
      #region INotifyPropertyChanged
      public event PropertyChangedEventHandler PropertyChanged;

      protected virtual void OnPropertyChanged( [CallerMemberName] string propertyName = null ) {
         PropertyChanged?.Invoke( this, new PropertyChangedEventArgs( propertyName ) );
      }
      #endregion
   }
}
