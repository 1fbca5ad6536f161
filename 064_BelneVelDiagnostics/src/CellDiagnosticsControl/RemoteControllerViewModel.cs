namespace BelneVel.Diagnostics
{
    using System;
    using System.IO;
    using BelneVel.Contracts.DeviceInfoService;

    /// <summary>
    /// The diagnosis of one controller of the cell: its modules and variables, read cyclically from the controller,
    /// each reading also written to the controller's log file.
    /// </summary>
    public class RemoteControllerViewModel : ControllerDiagnosticsViewModel, IControllerViewModel
    {
        private FullDeviceInfo deviceInfo;
        private bool isOnline;

        public FullDeviceInfo DeviceInfo
        {
            get { return deviceInfo; }
            set
            {
                deviceInfo = value;
                Init(new Updater(this, value));
                LogFilename = Path.Combine(Path.GetTempPath(), "Diagnostics_" + MakeFileName(value.Name ?? value.Id) + ".log");
                UpdateTask.LogFile = new StreamWriter(LogFilename, false);
                FirePropertyChanged("DeviceInfo", "DisplayPath");
            }
        }

        public bool IsOnline
        {
            get { return isOnline; }
            set
            {
                isOnline = value;
                FirePropertyChanged("IsOnline");
            }
        }

        public string DisplayPath => DeviceInfo.CellName + " / " + DeviceInfo.Name + " " + DeviceInfo.HostName;

        /// <summary>The file the readings of this controller are written to.</summary>
        public string LogFilename { get; private set; }

        private static string MakeFileName(string name)
        {
            foreach (var invalid in Path.GetInvalidFileNameChars())
            {
                name = name.Replace(invalid, '_');
            }

            return name;
        }
    }
}
