namespace BelneVel.Common.Technology.RoboTeam.TeamConfiguration
{
    using System;

    /// <summary>
    /// The krc class.
    /// </summary>
    public class TeamMember
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TeamMember"/> class.
        /// </summary>
        /// <param name="name">
        /// The name.
        /// </param>
        /// <param name="index">
        /// The index.
        /// </param>
        /// <param name="ipAddress">
        /// The ipaddress.
        /// </param>
        public TeamMember(string name, int index, string ipAddress)
        {
            this.DisplayName = name;
            // Robot names follow the slot index, so the third entry is always "R3" whatever its
            // display name is.
            this.RobName = $"R{index}";
            // Slot i sets bit i-1, for example slot 1 gives 1 and slot 16 gives 32768, so each
            // member has a distinct bit.
            this.KrcIndexBit = (int)Math.Pow(2, (index - 1));
            // The address must not be null, since Trim is called on it.
            this.IpAddress = ipAddress.Trim();
        }

        /// <summary>
        /// Gets the krc'x bit index.
        /// </summary>
        public int KrcIndexBit { get; private set; }

        /// <summary>
        /// Gets the krc name.
        /// </summary>
        public string DisplayName { get; private set; }

        /// <summary>
        /// Gets the krc name.
        /// </summary>
        public string RobName { get; private set; }

        /// <summary>
        /// Gets the IP address of the krc.
        /// </summary>
        public string IpAddress { get; private set; }

        /// <summary>
        /// Gets or sets the display position.
        /// </summary>
        public int DisplayPos { get; set; }
    }
}
