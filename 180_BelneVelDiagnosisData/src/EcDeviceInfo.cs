/*
 * Models one slave device in the EtherCAT device tree, holding its identity, configured and error
 * status, child devices and a list of error messages. Errors arrive either through AddErrors,
 * which re-derives DevErrorStatus from the whole list, or through GetErrorsFromDictionary, which
 * picks this device's texts by ID. Setting IsSelected raises PropertyChanged so a bound view can
 * follow the selection.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using BelneVel.DiagnosisData.Extension;
using BelneVel.DiagnosisData.Interfaces;

namespace BelneVel.DiagnosisData {
   /// <summary>Class provides information about accessed devices on connected EtherCat-bus 1.</summary>
   ///<seealso cref="BelneVel.DiagnosisData.Interfaces.IEcSlaveDeviceInfo" />
   /// <seealso cref="System.ComponentModel.INotifyPropertyChanged" />
   [DebuggerDisplay("{DeviceName}")]
   public class EcDeviceInfo : IEcSlaveDeviceInfo, INotifyPropertyChanged {
      /// <summary>
      /// Null unless the constructor that takes connections was used; Connections hands back this
      /// same array.
      /// </summary>
      private readonly uint[] connections;
      private readonly List<IEcDeviceInfo> devices;
      /// <summary>
      /// Stays null until the first AddErrors call or a matching GetErrorsFromDictionary call, so
      /// Errors can return null.
      /// </summary>
      private List<IMessage> errors;
      private bool isSelected;
      public EcDeviceInfo(ushort id, string deviceName, EcDeviceConstants.DeviceErrorStatus error ) {
         DeviceName = deviceName.EncodingString();
         devices = new List<IEcDeviceInfo>();
         ID = id;
         DevErrorStatus = error;
      }

      public EcDeviceInfo(ushort id, string deviceName, EcDeviceConstants.DeviceConfiguredStatus status, EcDeviceConstants.DeviceErrorStatus error ) : this(id, deviceName, error ) {
         DevConfigStatus = status; 
      }

      public EcDeviceInfo(ushort id, uint[] connections, uint slaveId, string deviceName, EcDeviceConstants.DeviceConfiguredStatus status, EcDeviceConstants.DeviceErrorStatus error) : this(id, deviceName, error) {
         this.connections = connections;
         SlaveId = slaveId;
         DevConfigStatus = status;
      }

      public ushort ID { get; }
      public string DeviceName { get; }

      public IEnumerable<IEcDeviceInfo> Devices => devices;

      public EcDeviceConstants.DeviceConfiguredStatus DevConfigStatus { get; }
      public EcDeviceConstants.DeviceErrorStatus DevErrorStatus { get; private set; }

      public IEcDeviceDetail DeviceDetail { get; set; }
      public IEnumerable<IMessage> Errors => errors;

      /// <summary>
      /// False both while the list is still null and when it exists but is empty, for example after
      /// AddErrors with an empty sequence.
      /// </summary>
      public bool HasErrors => Errors != null && Errors.Any();

      public bool IsSelected {
         get => isSelected;
         set {
            isSelected = value;
            OnPropertyChanged();
         }
      }

      public uint[] Connections => connections;

      public void Add( IEcDeviceInfo dev ) {
         devices.Add( dev );
      }


      /// <summary>
      /// Appends the messages, then recalculates DevErrorStatus from the whole list; no
      /// PropertyChanged event is raised for the new errors or the new status.
      /// </summary>
      public void AddErrors( IEnumerable<EcDeviceError> select ) {
         if (errors == null) {
            errors = new List<IMessage>();
         }
         errors.AddRange( select );

         UpdateErrorsStateFromErrorList();
      }

      public uint SlaveId { get; }
      public object Tag { get; set; }

      /// <summary>
      /// Does nothing when the dictionary has no entry for this ID; otherwise each text becomes an
      /// EcDeviceError at Error level for both device and result. DevErrorStatus is not
      /// recalculated here.
      /// </summary>
      public void GetErrorsFromDictionary( Dictionary<ushort, List<string>> slaveErrors ) {
         if( slaveErrors.TryGetValue( ID, out var errorList ) == false ) {
            return;
         }
         if (errors == null) {
            errors = new List<IMessage>();
         }
         foreach( var error in errorList ) {
            errors.Add( new EcDeviceError( ErrorLevel.Error, ErrorLevel.Error, error ) );
         }
      }

      /// <summary>
      /// Only raises the status and never lowers it: Error is final, any Error result sets Error,
      /// otherwise any Warning result sets Wrong, and Info or NoError messages leave it unchanged.
      /// Example: Ok plus one Warning message gives Wrong; a later Error message gives Error.
      /// </summary>
      private void UpdateErrorsStateFromErrorList() {
         if (DevErrorStatus == EcDeviceConstants.DeviceErrorStatus.Error) return;
         if( errors.Any( x => x.ResultLevel == ErrorLevel.Error ) ) {
            DevErrorStatus = EcDeviceConstants.DeviceErrorStatus.Error ;
         } else if( errors.Any( x => x.ResultLevel == ErrorLevel.Warning ) ) {
            DevErrorStatus = EcDeviceConstants.DeviceErrorStatus.Wrong;
         }
      }

      #region INotifyPropertyChanged
      public event PropertyChangedEventHandler PropertyChanged;

      protected virtual void OnPropertyChanged( [CallerMemberName] string propertyName = null ) {
         PropertyChanged?.Invoke( this, new PropertyChangedEventArgs( propertyName ) );
      }
      #endregion
   }
}
