/*
 * Turns a sub-folder template such as D:\Backup\%RobName% into a concrete path by replacing
 * percent-delimited keywords with values from a FullDeviceInfo. KeyWordsDictionary fixes the token
 * text for each keyword, a null or empty template falls back to the robot-name token alone, and
 * RootPath gives the fixed part before the first token.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BelneVel.Contracts.DeviceInfoService;

namespace BelneVel.BackupManagerService.Configuration {
    public class SubFolderPatternFormatter {
        public enum KeyWord {
            RobName,
            SerialNum,
            HostName,
            CellName,
            IpAddress
        };

        /// <summary>
        /// Must stay above DefaultSubFolderPattern, because static readonly fields initialise in
        /// text order and that field reads this dictionary; the HostName keyword is written as
        /// %CtrlName% in templates.
        /// </summary>
        public static readonly IDictionary<KeyWord, string> KeyWordsDictionary = new Dictionary<KeyWord, string> {
            { KeyWord.RobName, string.Format("{0}RobName{1}", Separator, Separator) },
            { KeyWord.SerialNum, string.Format("{0}SerialNum{1}", Separator, Separator) },
            { KeyWord.HostName, string.Format("{0}CtrlName{1}", Separator, Separator) },
            { KeyWord.CellName, string.Format("{0}CellName{1}", Separator, Separator) },
            { KeyWord.IpAddress, string.Format("{0}IpAddress{1}", Separator, Separator) }
        };

        public static readonly string DefaultSubFolderPattern = KeyWordsDictionary[KeyWord.RobName];

        public SubFolderPatternFormatter(string template) {
            Template = String.IsNullOrEmpty(template) ? DefaultSubFolderPattern : template;
        }

        //We assume, that it is root meaning backup directory up until the %
        public string RootPath {
            get {
                // Example: \\srv\bak\%RobName%_%SerialNum% gives \\srv\bak with the trailing
                // backslash trimmed; a template without % is returned whole with only trailing
                // slashes removed.
                return (Template.Contains(Separator) ? Template.Substring(0, Template.IndexOf(Separator)) : Template)
                    .TrimEnd('\\', '/');
            }
        }

        public string Template { get; private set; }

        public string Format(FullDeviceInfo deviceInfo) {
            return Format(new StringBuilder(Template), deviceInfo);
        }

        /// <summary>
        /// Replaces every occurrence of each token, while text matching no token, such as %Foo%,
        /// stays as written; with name R1 and serial 123, %RobName%_%SerialNum% becomes R1_123.
        /// </summary>
        private string Format(StringBuilder templateBuilder, FullDeviceInfo deviceInfo) {
            templateBuilder.Replace(KeyWordsDictionary[KeyWord.RobName], deviceInfo.Name);
            templateBuilder.Replace(KeyWordsDictionary[KeyWord.SerialNum], deviceInfo.Serialnumber);
            templateBuilder.Replace(KeyWordsDictionary[KeyWord.HostName], deviceInfo.HostName);
            templateBuilder.Replace(KeyWordsDictionary[KeyWord.CellName], deviceInfo.CellName);
            templateBuilder.Replace(KeyWordsDictionary[KeyWord.IpAddress], deviceInfo.BaseAddress);

            return templateBuilder.ToString();
        }

        private const char Separator = '%';
    }
}
