namespace LanviTix.Programming.Online.Connection
{
    /// <summary>Specifies the type of a robotic axis.</summary>
    public enum AxisTypes
    {
        /// <summary>The axis is a linear axis.</summary>
        Linear = 0,

        /// <summary>The axis is a rotary axis.</summary>
        Rotatory = 1,

        /// <summary>The axis is an endless axis.</summary>
        Endless = 2,

        /// <summary>The axis is a custom axis.</summary>
        Custom = 3,
    }
}
