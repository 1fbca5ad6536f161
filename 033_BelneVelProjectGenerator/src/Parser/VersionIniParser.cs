/*
 * Reads version information from an ini file into a VersionIniParameter. Parse checks the file
 * name, the requested type and that the file exists, then loads the sections with IniFileLight.
 * ParseSections needs exactly one section named "Version" and copies its Name, Version, Customer,
 * Build and Date keys. Absent keys leave their properties null.
 */
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.CoreUtil.IniParser;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;


namespace BelneVel.ProjectGenerator.Parser
{
    internal class VersionIniParser : LightWeightService, IParser
    {
        public VersionIniParser(IServiceProvider serviceProvider) 
            : base(serviceProvider)
        {
        }

        public T Parse<T>(string fileName) where T : class
        {
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentException("fileName");
            }

            if (typeof(VersionIniParameter) != typeof(T))
            {
                throw new ArgumentOutOfRangeException("Wrong type parameter", "T");
            }

            FileInfo data = new FileInfo(fileName);
            if (!data.Exists)
            {
                throw MessageHelper.CreateException(ExceptionSource.ObjectState, ProjectGeneratorErrorCode.ConfigFileNotFound, fileName);
            }
            IniFileLight iniFile = new IniFileLight(fileName);
            return ParseSections(iniFile.Sections) as T;
        }

        internal static VersionIniParameter ParseSections(Dictionary<string,Dictionary<string,string>> sections)
        {
            VersionIniParameter versionInfo = new VersionIniParameter();
            // Only a section named exactly "Version" is counted. When there is none, for example
            // when only "version" exists, the check below throws.
            var versionSections = sections.Where(section => section.Key == "Version").ToList();

            if (versionSections.Count != 1)
            {
                throw new ArgumentOutOfRangeException("Version section in Ini File is expected just once");
            }

            var keysPerSection = versionSections[0].Value;
            if(keysPerSection.ContainsKey("Name"))
            {
                versionInfo.Name = keysPerSection["Name"];
            }
            if (keysPerSection.ContainsKey("Version"))
            {
                // Trim removes the letter V from both ends only in upper case: "V1.2" becomes
                // "1.2", while "v1.2" stays as it is.
                versionInfo.Version = keysPerSection["Version"].Trim('V');
            }
            if (keysPerSection.ContainsKey("Customer"))
            {
                versionInfo.Customer = keysPerSection["Customer"];
            }
            if (keysPerSection.ContainsKey("Build"))
            {
                versionInfo.Build = keysPerSection["Build"];
            }
            if (keysPerSection.ContainsKey("Date"))
            {
                versionInfo.Date = keysPerSection["Date"];
            }
            return versionInfo;
        }
    }
}
