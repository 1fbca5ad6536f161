using System.Collections.Generic;

namespace BelneVel.Trace.Config.Model
{
    /// <summary>
    /// A trigger of a trace module with the names of its up to four parameters; for a trigger of a
    /// configuration also the values given.
    /// </summary>
    public class TriggerDetails
    {
        public int ID { get; set; }

        public string Name { get; set; }

        public string ModuleName { get; set; }

        public List<int> Axes { get; set; } = new List<int>();

        public string Param1Name { get; set; }

        public string Param2Name { get; set; }

        public string Param3Name { get; set; }

        public string Param4Name { get; set; }

        public string[] ParameterValues { get; set; } = new string[0];

        public override string ToString()
        {
            return this.ParameterValues.Length == 0 ? this.Name : this.Name + " (" + string.Join(", ", this.ParameterValues) + ")";
        }
    }
}
