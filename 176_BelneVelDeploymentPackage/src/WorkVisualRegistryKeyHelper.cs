/*
 * Reads and writes cell values and current-project values under HKEY_LOCAL_MACHINE. On
 * construction, it moves values kept under an older device-info key into their current keys and
 * then deletes that key. Keys are opened or created on first use through GetRegKey and cached per
 * instance in regKeys until Dispose closes them. Cell values live in DeviceInfoRegKey and project
 * values in WorkVisualRegKey. Each string property reads with an empty default and writes through
 * SetOrDeleteValue, where null deletes the value. GetCurrentProjectInfo and SetCurrentProjectInfo
 * share one static lock, so a project record is read or written as one step within the process.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.Win32;
using JetBrains.Annotations;
using BelneVel.CoreUtil.Misc;
using BelneVel.Contracts;
using System.Threading;
using Version = BelneVel.Contracts.Version;

namespace BelneVel.DeploymentPackage
{
    public class WorkVisualRegistryKeyHelper : IWorkVisualRegistryKeyHelper
    {
        private const string cellDescriptionString = "CellDescription";
        private const string cellIdString = "CellId";
        private const string cellNameString = "CellName";
        private const string currentProjectActivationDateString = "CurrentProjectActivationDate";
        private const string currentProjectDescriptionString = "CurrentProjectDescription";
        private const string currentProjectDeviceIdString = "CurrentProjectDeviceId";
        private const string currentProjectIdString = "CurrentProjectId";
        private const string currentProjectNameString = "CurrentProjectName";
        private const string currentProjectVersionString = "CurrentProjectVersion";
        private const string descriptionString = "Description";
        /// <summary>
        /// Older key that GetOldCellData and GetOldProjectData read from and that the constructor
        /// deletes afterwards.
        /// </summary>
        private const string oldDeviceinfoKey = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\LANDALIA_DeviceInfo";

        /// <summary>
        /// Static, so a single lock covers every instance in the process.
        /// </summary>
        private static readonly ReaderWriterLockSlim registryAccessLock = new ReaderWriterLockSlim();

        /// <summary>
        /// Static cache filled on the first read of Id and shared by every instance.
        /// </summary>
        private static string currentDeviceID;

        private bool disposed;

        /// <summary>
        /// Open keys by path; each key is created once, reused by later lookups, and closed in
        /// Dispose.
        /// </summary>
        private readonly Dictionary<string, RegistryKey> regKeys = new Dictionary<string, RegistryKey>();

        public WorkVisualRegistryKeyHelper()
        {
            // Both migrations read the old key, so they must run before it is deleted below; cell
            // data is moved first, then project data.
            GetOldCellData();
            GetOldProjectData();

            try
            {
                // The false flag makes a missing key no error, and any other failure is swallowed
                // so that construction still succeeds.
                Registry.LocalMachine.DeleteSubKey(oldDeviceinfoKey, false);
            }
            catch (Exception)
            {
            }
        }

        ~WorkVisualRegistryKeyHelper()
        {
            Dispose(false);
        }

        public static string Id
        {
            get
            {
                // A null or empty cache falls back to the computer name.
                if (string.IsNullOrEmpty(currentDeviceID))
                    currentDeviceID = SidHelper.ComputerName;

                return currentDeviceID;
            }
        }

        /// <summary>
        /// The cell properties below read and write DeviceInfoRegKey and take no lock.
        /// </summary>
        public string CellDescription
        {
            get
            {
                return GetCellDescription(this.DeviceInfoRegKey);
            }

            set
            {
                SetOrDeleteValue(this.DeviceInfoRegKey, cellDescriptionString, value);
            }
        }

        public string CellId
        {
            get
            {
                return GetCellId(this.DeviceInfoRegKey);
            }

            set
            {
                SetOrDeleteValue(this.DeviceInfoRegKey, cellIdString, value);
            }
        }

        public string CellName
        {
            get
            {
                return GetCellName(this.DeviceInfoRegKey);
            }

            set
            {
                SetOrDeleteValue(this.DeviceInfoRegKey, cellNameString, value);
            }
        }

        /// <summary>
        /// The project properties use WorkVisualRegKey and take no lock themselves; the lock is
        /// held only inside GetCurrentProjectInfo and SetCurrentProjectInfo.
        /// </summary>
        public string CurrentProjectDescription
        {
            get
            {
                return GetCurrentProjectDescription(this.WorkVisualRegKey);
            }

            set
            {
                SetOrDeleteValue(this.WorkVisualRegKey, currentProjectDescriptionString, value);
            }
        }

        public string CurrentProjectId
        {
            get
            {
                return GetCurrentProjectId(this.WorkVisualRegKey);
            }

            set
            {
                SetOrDeleteValue(this.WorkVisualRegKey, currentProjectIdString, value);
            }
        }

        public string CurrentProjectName
        {
            get
            {
                return GetCurrentProjectName(this.WorkVisualRegKey);
            }

            set
            {
                SetOrDeleteValue(this.WorkVisualRegKey, currentProjectNameString, value);
            }
        }

        public string CurrentProjectVersion
        {
            get
            {
                // Goes through Version.ExtendedParse and back to text, so the result is in the
                // Version's own format rather than the raw stored string.
                return GetCurrentProjectVersion(this.WorkVisualRegKey).ToString();
            }

            set
            {
                SetOrDeleteValue(this.WorkVisualRegKey, currentProjectVersionString, value);
            }
        }

        public string Description
        {
            get
            {
                return this.DeviceInfoRegKey.GetValue(descriptionString, string.Empty).ToString();
            }

            set
            {
                SetOrDeleteValue(this.DeviceInfoRegKey, descriptionString, value);
            }
        }

        /// <summary>
        /// Opened and cached like the private keys, so Dispose closes this key too.
        /// </summary>
        public RegistryKey VersionRegKey
        {
            get
            {
                return this.GetRegKey(@"SOFTWARE\BelneVel GmbH\Version");
            }
        }

        private RegistryKey DeviceInfoRegKey
        {
            get
            {
                return this.GetRegKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion\LandaliaDeviceInfo");
            }
        }

        private RegistryKey WorkVisualRegKey
        {
            get
            {
                return this.GetRegKey(@"SOFTWARE\BelneVel GmbH\WorkVisual");
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public virtual ProjectInfo GetCurrentProjectInfo()
        {
            registryAccessLock.EnterReadLock();
            try
            {
                // No stored id means no current project. Otherwise the text must be a valid Guid,
                // because the Guid constructor throws on anything else.
                if (string.IsNullOrEmpty(this.CurrentProjectId))
                    return null;

                // The project type is always set to WorkVisual, whatever wrote the values.
                return new ProjectInfo
                {
                    ProjectId = new Guid(CurrentProjectId),
                    Name = this.CurrentProjectName,
                    Version = GetCurrentProjectVersion(WorkVisualRegKey),
                    Description = this.CurrentProjectDescription,
                    ActivationDate = GetCurrentProjectActivationDate(WorkVisualRegKey),
                    ProjectType = ProjectType.WorkVisual
                };
            }
            finally
            {
                registryAccessLock.ExitReadLock();
            }
        }

        public virtual void SetCurrentProjectInfo(ProjectInfo projectInfo)
        {
            RegistryKey rk = WorkVisualRegKey;

            registryAccessLock.EnterWriteLock();
            // If the key holds more than four values, every value in it is deleted before the
            // record is rewritten. With four or fewer, any value not written below keeps its old
            // content.
            var valueNames = rk.GetValueNames();
            if (valueNames.Length > 4)
            {
                foreach (var valueName in valueNames)
                {
                    rk.DeleteValue(valueName);
                }
            }

            try
            {
                // A null info or an empty Guid clears the record: id, name and description are
                // deleted, and passing DateTime.MinValue removes the activation date.
                if (projectInfo != null && projectInfo.ProjectId != Guid.Empty)
                {
                    CurrentProjectId = projectInfo.ProjectId.ToString();
                    CurrentProjectName = projectInfo.Name;
                    CurrentProjectDescription = projectInfo.Description;
                    Version version = projectInfo.Version;
                    // A null version is stored as "0.0". A Build of -1 selects the two-field text
                    // and any other Build the three-field text, so a revision field is never
                    // stored.
                    if (version == null)
                    {
                        CurrentProjectVersion = "0.0";
                    }
                    else if (version.Build == -1)
                    {
                        CurrentProjectVersion = version.ToString(2);
                    }
                    else
                    {
                        CurrentProjectVersion = version.ToString(3);
                    }

                    SetCurrentProjectActivationDate(rk, projectInfo.ActivationDate);
                }
                else
                {
                    CurrentProjectId = null;
                    CurrentProjectName = null;
                    CurrentProjectDescription = null;
                    SetCurrentProjectActivationDate(rk, DateTime.MinValue);
                }
            }
            finally
            {
                registryAccessLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Each static getter below throws on a null key and reads with an empty default, so a
        /// missing value gives an empty string, never null.
        /// </summary>
        private static string GetCellDescription(RegistryKey regKey)
        {
            if (regKey == null)
                throw new ArgumentNullException("regKey");

            return regKey.GetValue(cellDescriptionString, string.Empty).ToString();
        }

        private static string GetCellId(RegistryKey regKey)
        {
            if (regKey == null)
                throw new ArgumentNullException("regKey");

            return regKey.GetValue(cellIdString, string.Empty).ToString();
        }

        private static string GetCellName(RegistryKey regKey)
        {
            if (regKey == null)
                throw new ArgumentNullException("regKey");

            return regKey.GetValue(cellNameString, string.Empty).ToString();
        }

        private static DateTime GetCurrentProjectActivationDate(RegistryKey regKey)
        {
            if (regKey == null)
                throw new ArgumentNullException("regKey");

            DateTime result;
            // A missing or unparsable value gives DateTime.MinValue, which
            // SetCurrentProjectActivationDate treats as no date. AssumeUniversal reads the stored
            // text as UTC and returns it converted to local time.
            if (!DateTime.TryParse(
                regKey.GetValue(currentProjectActivationDateString, string.Empty).ToString(),
                CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out result))
                return DateTime.MinValue;

            return result;
        }

        private static string GetCurrentProjectDescription(RegistryKey regKey)
        {
            if (regKey == null)
                throw new ArgumentNullException("regKey");

            return regKey.GetValue(currentProjectDescriptionString, string.Empty).ToString();
        }

        private static string GetCurrentProjectId(RegistryKey regKey)
        {
            if (regKey == null)
                throw new ArgumentNullException("regKey");

            return regKey.GetValue(currentProjectIdString, string.Empty).ToString();
        }

        private static string GetCurrentProjectName(RegistryKey regKey)
        {
            if (regKey == null)
                throw new ArgumentNullException("regKey");

            return regKey.GetValue(currentProjectNameString, string.Empty).ToString();
        }

        private static Version GetCurrentProjectVersion(RegistryKey regKey)
        {
            if (regKey == null)
                throw new ArgumentNullException("regKey");

            string warningMessage;
            // The parse warning is discarded; whatever Version ExtendedParse returns is used.
            return Version.ExtendedParse(regKey.GetValue(currentProjectVersionString, string.Empty).ToString(), out warningMessage);
        }

        private static void SetCurrentProjectActivationDate(RegistryKey regKey, DateTime activationDate)
        {
            if (regKey == null)
                throw new ArgumentNullException("regKey");

            // MinValue deletes the value. Any other date is converted to UTC and written in the
            // universal sortable pattern, yyyy'-'MM'-'dd HH':'mm':'ss'Z', which
            // GetCurrentProjectActivationDate parses back.
            SetOrDeleteValue(
                regKey,
                currentProjectActivationDateString,
                activationDate == DateTime.MinValue
                    ? null
                    : activationDate.ToUniversalTime().ToString(
                        DateTimeFormatInfo.InvariantInfo.UniversalSortableDateTimePattern));
        }

        private static void SetOrDeleteValue([NotNull] RegistryKey rk, [NotNull] string name, string value)
        {
            // An empty string is written as an empty value, not deleted. The false flag makes
            // deleting an absent value no error.
            if (value != null)
                rk.SetValue(name, value);
            else
                rk.DeleteValue(name, false);
        }

        private void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                // The flag is set first, so a second call does nothing. The finalizer path leaves
                // the cached keys untouched.
                this.disposed = true;
                if (disposing)
                {
                    foreach (var rKKeyEntry in this.regKeys)
                    {
                        rKKeyEntry.Value.Close();
                    }

                    this.regKeys.Clear();
                }
            }
        }

        private void GetOldCellData()
        {
            // The check goes through DeviceInfoRegKey, which creates that key if it is absent; an
            // existing cell id means nothing is migrated.
            var cellId = GetCellId(this.DeviceInfoRegKey);
            if (!string.IsNullOrEmpty(cellId))
                return;

            var oldDeviceRegKey = Registry.LocalMachine.OpenSubKey(oldDeviceinfoKey, true);
            if (oldDeviceRegKey != null)
                cellId = GetCellId(oldDeviceRegKey);

            string cellName, description;

            // Cell values come from the old key if it holds an id. Otherwise they come from
            // WorkVisualRegKey, where they are deleted after copying. With no id in either place,
            // nothing is written.
            if (oldDeviceRegKey != null && !string.IsNullOrEmpty(cellId))
            {
                cellName = GetCellName(oldDeviceRegKey);
                description = GetCellDescription(oldDeviceRegKey);
                // This key is opened outside GetRegKey and not cached, so it is closed here.
                oldDeviceRegKey.Close();
            }
            else
            {
                cellId = GetCellId(WorkVisualRegKey);
                if (string.IsNullOrEmpty(cellId))
                    return;

                cellName = GetCellName(WorkVisualRegKey);
                description = GetCellDescription(WorkVisualRegKey);

                SetOrDeleteValue(WorkVisualRegKey, cellIdString, null);
                SetOrDeleteValue(WorkVisualRegKey, cellNameString, null);
                SetOrDeleteValue(WorkVisualRegKey, cellDescriptionString, null);
            }

            // The getters return empty strings, never null, so a missing name or description is
            // written as an empty value rather than deleted.
            this.CellId = cellId;
            this.CellName = cellName;
            this.CellDescription = description;
        }

        private void GetOldProjectData()
        {
            // Runs only when WorkVisualRegKey holds no project id.
            var projectId = GetCurrentProjectId(this.WorkVisualRegKey);
            if (!string.IsNullOrEmpty(projectId))
                return;

            var oldDeviceRegKey = Registry.LocalMachine.OpenSubKey(oldDeviceinfoKey, true);
            if (oldDeviceRegKey != null)
                projectId = GetCurrentProjectId(oldDeviceRegKey);

            if (oldDeviceRegKey != null && !string.IsNullOrEmpty(projectId))
            {
                var prjInfo = new ProjectInfo
                {
                    ProjectId = new Guid(projectId),
                    Name = GetCurrentProjectName(oldDeviceRegKey),
                    Version = GetCurrentProjectVersion(oldDeviceRegKey),
                    Description = GetCurrentProjectDescription(oldDeviceRegKey),
                    ActivationDate = GetCurrentProjectActivationDate(oldDeviceRegKey)
                };

                // The old values are deleted before the new record is written, including the
                // device id, which SetCurrentProjectInfo does not carry over.
                SetOrDeleteValue(oldDeviceRegKey, currentProjectIdString, null);
                SetOrDeleteValue(oldDeviceRegKey, currentProjectNameString, null);
                SetOrDeleteValue(oldDeviceRegKey, currentProjectDescriptionString, null);
                SetOrDeleteValue(oldDeviceRegKey, currentProjectVersionString, null);
                SetOrDeleteValue(oldDeviceRegKey, currentProjectDeviceIdString, null);
                SetOrDeleteValue(oldDeviceRegKey, currentProjectActivationDateString, null);

                // A missing activation date is replaced by the current time, so that
                // SetCurrentProjectInfo writes a date instead of deleting it.
                if (prjInfo.ActivationDate == DateTime.MinValue)
                    prjInfo.ActivationDate = DateTime.Now;

                this.SetCurrentProjectInfo(prjInfo);
            }
        }

        private RegistryKey GetRegKey(string key)
        {
            RegistryKey result;
            if (!this.regKeys .TryGetValue(key, out result))
            {
                // CreateSubKey opens the key with write access if it exists and creates it
                // otherwise; caching it keeps one handle per path for this instance.
                result = Registry.LocalMachine.CreateSubKey(key);
                this.regKeys.Add(key, result);
            }

            return result;
        }
    }
}
