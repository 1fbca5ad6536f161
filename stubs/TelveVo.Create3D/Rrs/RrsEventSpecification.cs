// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.Create3D.Rrs
{
    /// <summary>Creates the event specifications of trigger statements.</summary>
    public static class RrsEventSpecification
    {
        public static IRrsEventSpecification FromLandaliaDistanceTrigger(int distance, TimeSpan delay) => new Specification(distance, delay, false);

        public static IRrsEventSpecification FromLandaliaPathTrigger(double path, TimeSpan delay, bool onStart) => new Specification(path, delay, onStart);

        private sealed class Specification : IRrsEventSpecification
        {
            public Specification(double position, TimeSpan delay, bool onStart)
            {
                this.Position = position;
                this.Delay = delay;
                this.OnStart = onStart;
            }

            public int Id { get; set; }

            public TimeSpan Resolution { get; set; }

            public double Position { get; }

            public TimeSpan Delay { get; }

            public bool OnStart { get; }
        }
    }
}
