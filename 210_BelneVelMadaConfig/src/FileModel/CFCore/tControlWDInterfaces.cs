namespace BelneVel.MadaConfig.FileModel.CFCore
{
    /// <summary>Waggon driver interfaces of an axis; each property is matched by name against a joint parameter.</summary>
    public class tControlWDInterfaces
    {
        public tWaggonDriverRef ActualPosition { get; set; }

        public tWaggonDriverRef ActualVelocity { get; set; }
    }
}
