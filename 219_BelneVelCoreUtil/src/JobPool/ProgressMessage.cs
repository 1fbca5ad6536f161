namespace BelneVel.CoreUtil.JobPool
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The progress a job process writes to its standard output, one serialized message a line.
    /// </summary>
    [DataContract]
    public class ProgressMessage
    {
        public ProgressMessage(int percentage)
        {
            this.Percentage = percentage;
        }

        [DataMember]
        public int Percentage { get; set; }

        [DataMember]
        public string Info { get; set; }
    }
}
