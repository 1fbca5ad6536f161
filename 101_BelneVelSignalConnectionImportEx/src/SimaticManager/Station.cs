/*
 * Property bag for one station's attributes, stored as strings, booleans, integers and a
 * StationType. The constructor sets nothing, so strings start null, booleans false and integers 0.
 * A station with no value read for a field therefore cannot be told apart from one whose value
 * really is false or 0.
 */
namespace BelneVel.SignalConnection.ImportExportWizards.SimaticManager
{
    class Station
    {
        public string ASSET_ID { get; set; }
        public string USED_S7_VERSIONS { get; set; }
        public string _ATTR2_111755 { get; set; }
        public string S7H_COMPUTER_NAME_EQUAL_STATION_NAME_B { get; set; }
        public StationType STATION_TYPE { get; set; }
        public string STATION_NAME { get; set; }
        public bool REPORT_SYSTEM_ERRORS { get; set; }
        public bool PC_S7RTM_INSTALLED { get; set; }
        public string COMPUTER_NAME { get; set; }
        public bool OBJECT_REMOVEABLE { get; set; }
        public int POS_X { get; set; }
        public int POS_Y { get; set; }
        public int SIZE_X { get; set; }
        public int SIZE_Y { get; set; }
        public string CAX_APP_ID { get; set; }
        public bool OBJECT_COPYABLE { get; set; }
        public string CREATOR { get; set; }
        public string COMMENT { get; set; }

        public Station()
        {
        }
    }
}
