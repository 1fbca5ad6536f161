namespace BelneVel.Common.Technology.Delivery
{
    using BelneVel.Common;


    /// <summary>
    /// Fixed feature switch; being readonly, it cannot be changed at run time.
    /// </summary>
    public static class Flags
    {
        //=FlagGroup_09 Support:ILFRBT-1029423_Freischaltung Bedienen im Automatikbetrieb
        public static readonly bool EnableVisibilityPropertySetForIlfGroups = true; //ILFRBT-1029423
		//^FlagGroup_09
    }
}
