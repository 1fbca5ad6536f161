/*
 * Maps a fixed set of serial number strings, filled in the constructor, to robot names held in
 * memory.
 */
using System.Collections.Generic;
using BelneVel.RuntimeTools.RobotExchange.Interfaces;

namespace BelneVel.RuntimeTools.RobotExchange
{
    internal class SerialNumberConverterServiceMock : IRobotExchangeSerialNumber
    {
        private readonly Dictionary<string, string> robotDictionary;

        public SerialNumberConverterServiceMock()
        {
            this.robotDictionary = new Dictionary<string, string>();

            this.robotDictionary.Add("20150424143257", "KR60_3 C4 FLR ZH02");
            this.robotDictionary.Add("20150420163240", "KR150R2700 EXTRA C4 FLR");
            this.robotDictionary.Add("20150429143223", "KR6R900 C4SR FLR");
            this.robotDictionary.Add("123", "KR6R900 C4SR FLR");
            this.robotDictionary.Add("666", "sixx");
        }

        #region IRobotExchangeSerialNumber Members

        /// <summary>
        /// Uses the dictionary's default comparer, so keys must match exactly. A null argument
        /// makes ContainsKey throw ArgumentNullException, and an unknown key returns string.Empty
        /// rather than null.
        /// </summary>
        public string GetExchangeRobot(string serieNummer)
        {
            if (this.robotDictionary != null && this.robotDictionary.Count > 0 && this.robotDictionary.ContainsKey(serieNummer))
            {
                return this.robotDictionary[serieNummer];
            }
            return string.Empty;
        }

        #endregion
    }
}
