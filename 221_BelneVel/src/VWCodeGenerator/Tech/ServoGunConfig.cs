/*
 * Reads the servo gun structure array through a lookup callback and exposes it as configuration.
 * If the lookup throws, it uses a built-in default of six identical entries instead. The
 * constructor creates both dictionaries and then calls Initialize. Initialize fetches the
 * structure string, stores the raw text under "servogun", parses it into CurrentConfig, and
 * records under "maxgun" how many guns in a row from index 1 have a non-zero ExtAxNumber. All of
 * this happens once, at construction.
 */
using System;
using System.Collections.Generic;
using BelneVel.VWCodeGenerator.Interfaces;
using BelneVel.VWCodeGenerator.KrlParser;

namespace BelneVel.VWCodeGenerator.Tech
{
    public class ServoGunConfig : IConfigAccess
    {
        /// <summary>
        /// Callback used once, from GetStructure during construction, to fetch the "ServoGun[]"
        /// variable text.
        /// </summary>
        Func<string, string> getVariableFunction;
        public ServoGunConfig(Func<string, string> getVariableFunction)
        {
            this.getVariableFunction = getVariableFunction;
            ConfigStructureString = new Dictionary<string, string>();
            AdditionalSettings = new Dictionary<string, string>();
            // Must come after both dictionaries are created, because Initialize adds entries to
            // them.
            Initialize();
        }

        public Dictionary<string, string> ConfigStructureString { get; private set; }
        public Dictionary<string, string> AdditionalSettings { get; private set; }

        public StructArrayParser CurrentConfig { get; private set; }

        string ServoGunDefault
        {
            get
            {
                // Every default entry has ExtAxNumber 0, so when this fallback is used the count
                // in Initialize stops at index 1 and maxgun becomes "0".
                return "{{ServoGun_T: Name[] \" \", GunControl #POSITION, GunType #CGUN, CompType #NONE, ExtAxNumber 0, DriveChannel 0, WeldTimerIndex 0, GunDirection #PX, MaxRestart 0, WearMax 0.0, WearType #RATIO, WearRatio 50, ForceMax 0.0, ForceInitNew 0.0, ForceInit 0.0, TipControl FALSE, TipCorrection FALSE, BGProcessActive FALSE, MultiforceActive FALSE, Dockable FALSE, XCompActive FALSE, XCompDirection #NZ, FlexCompActive FALSE, AsyBndCompActive FALSE}} "+
                        "{{ServoGun_T: Name[] \" \", GunControl #POSITION, GunType #CGUN, CompType #NONE, ExtAxNumber 0, DriveChannel 0, WeldTimerIndex 0, GunDirection #PX, MaxRestart 0, WearMax 0.0, WearType #RATIO, WearRatio 50, ForceMax 0.0, ForceInitNew 0.0, ForceInit 0.0, TipControl FALSE, TipCorrection FALSE, BGProcessActive FALSE, MultiforceActive FALSE, Dockable FALSE, XCompActive FALSE, XCompDirection #NZ, FlexCompActive FALSE, AsyBndCompActive FALSE}} "+
                        "{{ServoGun_T: Name[] \" \", GunControl #POSITION, GunType #CGUN, CompType #NONE, ExtAxNumber 0, DriveChannel 0, WeldTimerIndex 0, GunDirection #PX, MaxRestart 0, WearMax 0.0, WearType #RATIO, WearRatio 50, ForceMax 0.0, ForceInitNew 0.0, ForceInit 0.0, TipControl FALSE, TipCorrection FALSE, BGProcessActive FALSE, MultiforceActive FALSE, Dockable FALSE, XCompActive FALSE, XCompDirection #NZ, FlexCompActive FALSE, AsyBndCompActive FALSE}} "+
                        "{{ServoGun_T: Name[] \" \", GunControl #POSITION, GunType #CGUN, CompType #NONE, ExtAxNumber 0, DriveChannel 0, WeldTimerIndex 0, GunDirection #PX, MaxRestart 0, WearMax 0.0, WearType #RATIO, WearRatio 50, ForceMax 0.0, ForceInitNew 0.0, ForceInit 0.0, TipControl FALSE, TipCorrection FALSE, BGProcessActive FALSE, MultiforceActive FALSE, Dockable FALSE, XCompActive FALSE, XCompDirection #NZ, FlexCompActive FALSE, AsyBndCompActive FALSE}} "+
                        "{{ServoGun_T: Name[] \" \", GunControl #POSITION, GunType #CGUN, CompType #NONE, ExtAxNumber 0, DriveChannel 0, WeldTimerIndex 0, GunDirection #PX, MaxRestart 0, WearMax 0.0, WearType #RATIO, WearRatio 50, ForceMax 0.0, ForceInitNew 0.0, ForceInit 0.0, TipControl FALSE, TipCorrection FALSE, BGProcessActive FALSE, MultiforceActive FALSE, Dockable FALSE, XCompActive FALSE, XCompDirection #NZ, FlexCompActive FALSE, AsyBndCompActive FALSE}} "+
                        "{{ServoGun_T: Name[] \" \", GunControl #POSITION, GunType #CGUN, CompType #NONE, ExtAxNumber 0, DriveChannel 0, WeldTimerIndex 0, GunDirection #PX, MaxRestart 0, WearMax 0.0, WearType #RATIO, WearRatio 50, ForceMax 0.0, ForceInitNew 0.0, ForceInit 0.0, TipControl FALSE, TipCorrection FALSE, BGProcessActive FALSE, MultiforceActive FALSE, Dockable FALSE, XCompActive FALSE, XCompDirection #NZ, FlexCompActive FALSE, AsyBndCompActive FALSE}} ";
            }
        }

        private string GetStructure()
        {
            try
            {
                // Only a thrown exception leads to the default, including one from a null
                // callback. Whatever the callback returns, null or empty included, is used as is.
                return getVariableFunction.Invoke("ServoGun[]");
            }
            catch (Exception)
            {
                return ServoGunDefault;
            }
        }

        private void Initialize()
        {
            string serverGunStructure = GetStructure();

            // Dictionary.Add throws on a duplicate key, but this runs only once per instance, from
            // the constructor.
            ConfigStructureString.Add("servogun", serverGunStructure);

            CurrentConfig = new StructArrayParser(serverGunStructure);

            int maxGun = 0;
            // Reads Items at indices 1 through 6 and stops at the first gun whose ExtAxNumber,
            // read with default 0, is 0. maxGun is therefore the length of the leading run of
            // configured guns: ExtAxNumber values 3, 4, 0, 5 give maxGun 2.
            for (int i = 1; i <= 6; i++)
            {
                if (CurrentConfig.Items[i].GetComponentValueOrDefault("ExtAxNumber", 0) == 0)
                    break;
                maxGun = i;
            }

            // Stored as text, because the settings dictionary holds only strings.
            AdditionalSettings.Add("maxgun", maxGun.ToString());
        }
    }
}
