/*
 * Supplies the data for the signal view: four signal lists split by direction and by digital or
 * analog, the client's connection flag and state text, and bindable column widths. One constructor
 * builds the lists from a DTM. The other starts with empty lists, a given client and a static DTM,
 * and its lists are filled later by Load from a profile file. Client events are passed through a
 * dispatcher into State and IsConnected, which raise change notifications only when the value
 * differs. Dispose must be called to unhook those events and dispose the signals.
 */
using System;
using System.Collections.Generic;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Xml.Kdml;
using System.Windows.Threading;
using System.IO;
using System.Xml.Serialization;

namespace BelneVel.Dtms.DevIO.UserInterface.DevIOView
{
    public class DevIOIOViewModel : AViewModelBase, IDisposable
    {
        /// <summary>
        /// Default column widths. Each setter below notifies only when the new width differs
        /// exactly from the stored one, so setting 100 twice sends one notification.
        /// </summary>
        private double value1Width = 100;
        private double nameWidth = 200;
        private double dateTypeWidth = 100;
        private double address1Width = 50;
        private double lengthWidth = 50;
        private double calibrationFactorWidth = 150;
        private double value2Width = 100;
        private double address2Width = 50;

        public double Value1Width
        {
            get
            {
                return value1Width;
            }

            set
            {
                if (value1Width != value)
                {
                    value1Width = value;
                    OnPropertyChanged("Value1Width");
                }
            }
        }

        public double NameWidth
        {
            get
            {
                return nameWidth;
            }

            set
            {
                if (nameWidth != value)
                {
                    nameWidth = value;
                    OnPropertyChanged("NameWidth");
                }
            }
        }

        public double DataTypeWidth
        {
            get
            {
                return dateTypeWidth;
            }

            set
            {
                if (dateTypeWidth != value)
                {
                    dateTypeWidth = value;
                    OnPropertyChanged("DataTypeWith");
                }
            }
        }

        public double Address1Width
        {
            get
            {
                return address1Width;
            }

            set
            {
                if (address1Width != value)
                {
                    address1Width = value;
                    OnPropertyChanged("Address1Width");
                }
            }
        }

        public double LengthWidth
        {
            get
            {
                return lengthWidth;
            }

            set
            {
                if (lengthWidth != value)
                {
                    lengthWidth = value;
                    OnPropertyChanged("LengthWidth");
                }
            }
        }

        public double CalibrationFactorWidth
        {
            get
            {
                return calibrationFactorWidth;
            }

            set
            {
                if (calibrationFactorWidth != value)
                {
                    calibrationFactorWidth = value;
                    OnPropertyChanged("CalibrationFactorWidth");
                }
            }
        }

        public double Value2Width
        {
            get
            {
                return value2Width;
            }

            set
            {
                if (value2Width != value)
                {
                    value2Width = value;
                    OnPropertyChanged("Value2Width");
                }
            }
        }

        public double Address2Width
        {
            get
            {
                return address2Width;
            }

            set
            {
                if (address2Width != value)
                {
                    address2Width = value;
                    OnPropertyChanged("Address2Width");
                }
            }
        }

        public DevIOIOViewModel(IDeviceDtmBase dtm)
            : base(dtm)
        {
            // The first flag chooses inputs over outputs and the second chooses digital over
            // analog, matching the property each list is stored in; for example, true, false fills
            // AnalogInputs.
            DigitalInputs = Signal.CreateSignals(dtm, true, true);
            DigitalOutputs = Signal.CreateSignals(dtm, false, true);
            AnalogInputs = Signal.CreateSignals(dtm, true, false);
            AnalogOutputs = Signal.CreateSignals(dtm, false, false);

            // Dispose removes these handlers; until then the client holds references to this view
            // model and keeps calling it.
            DevIOClient.ConnectionChanged += ConnectionChanged;
            DevIOClient.StateChanged += StateChanged;

            // The current values are copied here so the view is correct before the first event
            // arrives.
            IsConnected = DevIOClient.IsConnected;
            State = DevIOClient.State;
        }

        /// <summary>
        /// Starts with empty lists rather than null, so bindings have collections to show until
        /// Load replaces them.
        /// </summary>
        public DevIOIOViewModel(DevIOClient devIoClient) : base(new StaticDevIODeviceDtm(), devIoClient)
        {
            DigitalInputs = new List<Signal>();
            DigitalOutputs = new List<Signal>();
            AnalogInputs = new List<Signal>();
            AnalogOutputs = new List<Signal>();

            DevIOClient.ConnectionChanged += ConnectionChanged;
            DevIOClient.StateChanged += StateChanged;

            IsConnected = DevIOClient.IsConnected;
            State = DevIOClient.State;
        }

        /// <summary>
        /// Replaces all four lists with signals from a profile file and returns the input image
        /// offset as Key and the output image offset as Value. Old signals are disposed and their
        /// lists cleared first, so if the file cannot be opened or deserialized the exception
        /// propagates and the lists are left empty.
        /// </summary>
        public KeyValuePair<uint, uint> Load(string filename)
        {
            Dispose(DigitalInputs);
            Dispose(DigitalOutputs);
            Dispose(AnalogInputs);
            Dispose(AnalogOutputs);

            BelneVel.Dtms.Common.Xml.Kdml.KdmlProfile profile;
            using (FileStream fs = File.Open(filename, FileMode.Open, FileAccess.Read))
            {
                profile = SerializerHelper.Deserialize<BelneVel.Dtms.Common.Xml.Kdml.KdmlProfile>(fs);
            }

            // The profile is completed with implicit data and bit addresses before the offsets are
            // read and the signals are built from it.
            KsdmlCompleter.CreateImplicitData(profile);
            KsdmlCompleter.CalculateBitAddresses(profile);

            uint inputAddress = profile.GetInputImageOffset();
            uint outputAddress = profile.GetOutputImageOffset();

            // This overload passes the client explicitly, unlike the DTM-only overload used by the
            // first constructor.
            DigitalInputs = Signal.CreateSignals((IDeviceDtmBase)Dtm, DevIOClient, profile, true, true);
            DigitalOutputs = Signal.CreateSignals((IDeviceDtmBase)Dtm, DevIOClient, profile, false, true);
            AnalogInputs = Signal.CreateSignals((IDeviceDtmBase)Dtm, DevIOClient, profile, true, false);
            AnalogOutputs = Signal.CreateSignals((IDeviceDtmBase)Dtm, DevIOClient, profile, false, false);

            return new KeyValuePair<uint, uint>(inputAddress, outputAddress);
        }

        /// <summary>
        /// Reads the client's state at the time of handling rather than from the event, and passes
        /// it to SetState through Dispatcher.Invoke.
        /// </summary>
        private void StateChanged(object sender, EventArgs args)
        {
            // Waits.
            Dispatcher.CurrentDispatcher.Invoke(new Action<string>(SetState), DevIOClient.State);
        }

        private void ConnectionChanged(object sender, EventArgs args)
        {
            // Waits.
            Dispatcher.CurrentDispatcher.Invoke(new Action<bool>(SetIsConnected), DevIOClient.IsConnected);
        }

        private void SetState(string value)
        {
            // State texts with the DevIOClient_ prefix are used as resource keys and localized
            // through Resources; any other text is shown unchanged.
            if (value.StartsWith("DevIOClient_"))
            {
                State = Resources[value];
            }
            else
            {
                State = value;
            }
        }

        private string state;

        public string State
        {
            get
            {
                return state;
            }

            set
            {
                // Unchanged text raises no notification, so repeated identical client events do
                // not refresh the view.
                if (state != value)
                {
                    state = value;
                    OnPropertyChanged("State");
                }
            }
        }

        /// <summary>
        /// Gives the dispatcher a typed Action&lt;bool&gt; to invoke for setting the property.
        /// </summary>
        private void SetIsConnected(bool value)
        {
            IsConnected = value;
        }

        private bool isConnected;

        public bool IsConnected
        {
            get
            {
                return isConnected;
            }

            set
            {
                if (isConnected != value)
                {
                    isConnected = value;
                    OnPropertyChanged("IsConnected");
                }
            }
        }

        private double valueWidth = 100;

        public double ValueWidth
        {
            get
            {
                return valueWidth;
            }

            set
            {
                if (valueWidth != value)
                {
                    valueWidth = value;
                    OnPropertyChanged("ValueWidth");
                }
            }
        }

        /// <summary>
        /// The list setters notify every time, with no equality check, so the replacement lists
        /// assigned by Load reach the bindings.
        /// </summary>
        private List<Signal> analogInputs;
        public List<Signal> AnalogInputs
        {
            get
            {
                return analogInputs;
            }
            private set
            {
                analogInputs = value;
                OnPropertyChanged("AnalogInputs");
            }
        }

        private List<Signal> analogOutputs;
        public List<Signal> AnalogOutputs
        {
            get
            {
                return analogOutputs;
            }
            private set
            {
                analogOutputs = value;
                OnPropertyChanged("AnalogOutputs");
            }
        }

        private List<Signal> digitalInputs;
        public List<Signal> DigitalInputs
        {
            get
            {
                return digitalInputs;
            }
            private set
            {
                digitalInputs = value;
                OnPropertyChanged("DigitalInputs");
            }
        }

        private List<Signal> digitalOutputs;
        public List<Signal> DigitalOutputs
        {
            get
            {
                return digitalOutputs;
            }
            private set
            {
                digitalOutputs = value;
                OnPropertyChanged("DigitalOutputs");
            }
        }

        /// <summary>
        /// Unhooks the client events before disposing the signals, so no handler runs while the
        /// view model is being torn down; any list that is null is skipped.
        /// </summary>
        public virtual void Dispose()
        {
            DevIOClient.ConnectionChanged -= ConnectionChanged;
            DevIOClient.StateChanged -= StateChanged;

            Dispose(DigitalInputs);
            Dispose(DigitalOutputs);
            Dispose(AnalogInputs);
            Dispose(AnalogOutputs);
        }

        /// <summary>
        /// Disposes every signal and clears the list in place, and skips a null list. Because the
        /// same list object is cleared, anything still holding it sees it empty.
        /// </summary>
        private void Dispose(List<Signal> signals)
        {
            if (signals != null)
            {
                foreach (Signal signal in signals)
                {
                    signal.Dispose();
                }

                signals.Clear();
            }
        }
    }
}
