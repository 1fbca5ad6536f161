using System;
using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;
using Newtonsoft.Json;
using TelveVo.Create3D;
using TelveVo.Licensor;
using TelveVo.UX.Shared;
using LanviTix.WelcomeWindow.Utils;

namespace LanviTix.WelcomeWindow.Data
{
    internal class DataContainer
    {
        public string Sid { get; internal set; }
        public bool DontShowAtStartupAgain { get; internal set; }
        public bool IsOnline { get; internal set; }
        public IList<IProductKey> ProductKeys { get; internal set; }
        public LicencesData LicencesData { get; internal set; }
        public IEnumerable<IRecentItemModel> RecentFiles { get; internal set; }
        public string Theme { get; internal set; }
        public string CurrentLanguage { get; internal set; }


        /// <summary>
        /// Creates a JSON string from a new instance of the <see cref="DataContainer"/> class,
        /// containing the current application state such as SID, automatic launch settings,
        /// online/offline status, product keys, license data, recently used files, theme, and language.
        /// </summary>
        /// <param name="isOnline"></param>
        /// <param name="dontShowAtStartupAgain"></param>
        /// <returns></returns>
        public static string AsJsonString(bool isOnline, bool dontShowAtStartupAgain)
        {
            try
            {
                return Create(isOnline, dontShowAtStartupAgain).ToJsonString();
            }
            catch (Exception)
            {
                // do nothing...
            }

            return string.Empty;
        }

        public string ToJsonString()
        {
            var jsonserializersettings = new JsonSerializerSettings { ReferenceLoopHandling = ReferenceLoopHandling.Ignore };
            return JsonConvert.SerializeObject(this, jsonserializersettings);
        }

        /// <summary>
        /// Creates a new instance of the <see cref="DataContainer"/> class with the current application state.
        /// </summary>
        /// <param name="isOnline"></param>
        /// <param name="dontShowAtStartupAgain"></param>
        /// <returns></returns>
        public static DataContainer Create(bool isOnline, bool dontShowAtStartupAgain)
        {
            SidHelper.TryGetUserSid(out var sid);
            var data = new DataContainer
            {
                Sid = sid,
                DontShowAtStartupAgain = dontShowAtStartupAgain,
                IsOnline = isOnline,
                ProductKeys = GetActiveProductKeys(),
                LicencesData = LicencesData.Create(),
                Theme = GetTheme(),
                CurrentLanguage = GetCurrentLanguage(),
                RecentFiles = GetRecentFiles(10)
            };

            // The page hands a recent file back through the path between square brackets; the
            // serializer escapes its backslashes for JSON.
            foreach (var rf in data.RecentFiles)
            {
                rf.FullPath = "[" + rf.FullPath + "]";
            }

            return data;
        }

        /// <summary>
        /// Gets a collection of product keys that are active.
        /// </summary>
        /// <returns></returns>
        private static IList<IProductKey> GetActiveProductKeys()
        {
            try
            {
                return LicensingHelper.GetActiveProductKey(true);
            }
            catch (Exception)
            {
                // do nothing...
            }
            return new List<IProductKey>();
        }
        /// <summary>
        /// Gets the current theme of the application.
        /// </summary>
        /// <returns></returns>
        private static string GetTheme()
        {
            try
            {
                return IoC.Get<IApplicationSettingService>().GetSection<IGeneralSection>().GeneralElement.Theme;
            }
            catch (Exception)
            {
                // do nothing...
            }
            return string.Empty;
        }

        /// <summary>
        /// Gets the current language of the application.
        /// </summary>
        /// <returns></returns>
        private static string GetCurrentLanguage()
        {
            try
            {
                return IoC.Get<ILocalizationService>().CurrentLanguage;
            }
            catch (Exception)
            {
                // do nothing...
            }
            return string.Empty;
        }

        /// <summary>
        /// Gets a list of recent files used by the application.
        /// </summary>
        /// <param name="max"></param>
        /// <returns></returns>
        private static IEnumerable<IRecentItemModel> GetRecentFiles(int max)
        {
            try
            {
                return IoC.Get<IRecentFileUserSettings>().RecentFiles(max);
            }
            catch (Exception)
            {
                // do nothing...
            }
            return Enumerable.Empty<IRecentItemModel>();
        }
    }
}
