namespace BelneVel.DraraNor.InlineForms.Configuration.Logic
{
    /// <summary>
    /// The types of logic commands.
    /// </summary>
    public enum LogicTypes
    {
        /// <summary>BOASG.</summary>
        BOASG = 0,

        /// <summary>BSARI.</summary>
        BSARI = 1,

        /// <summary>ZASG.</summary>
        ZASG = 2,

        /// <summary>MAKRO.</summary>
        MAKRO = 3,

        /// <summary>UP.</summary>
        UP = 4,

        /// <summary>ANAKONST.</summary>
        ANAKONST = 5,

        /// <summary>SERVOGUN.</summary>
        SERVOGUN = 6,

        /// <summary>TASG.</summary>
        TASG = 7,

        /// <summary>ARIASG.</summary>
        ARIASG = 8,

        /// <summary>TSTOP.</summary>
        TSTOP = 9,

        /// <summary>BOCMP.</summary>
        BOCMP = 10,

        /// <summary>PULS.</summary>
        PULS = 11,

        /// <summary>IBGN.</summary>
        IBGN = 12,

        /// <summary>FB.</summary>
        FB = 13,

        /// <summary>WBOASG.</summary>
        WBOASG = 14,

        /// <summary>WTASG.</summary>
        WTASG = 15,

        /// <summary>VERR.</summary>
        VERR = 16,

        /// <summary>FBPSPS.</summary>
        FBPSPS = 17,

        /// <summary>IBG.</summary>
        IBG = 18,

        /// <summary>WEAV.</summary>
        WEAV = 19,

        /// <summary>BSBO.</summary>
        BSBO = 20,

        /// <summary>ANAKST_P.</summary>
        ANAKST_P = 21,

        /// <summary>ANAVPROP.</summary>
        ANAVPROP = 22,

        /// <summary>BINVPROP.</summary>
        BINVPROP = 23,

        /// <summary>CYCUP.</summary>
        CYCUP = 24,

        /// <summary>COMMENT.</summary>
        COMMENT = 25,

        /// <summary>POSCMP.</summary>
        POSCMP = 26,

        /// <summary>ST_CON.</summary>
        ST_CON = 27,

        /// <summary>TRIGGER.</summary>
        TRIGGER = 28,

        /// <summary>ST_NR.</summary>
        ST_NR = 29,

        /// <summary>JUMP.</summary>
        JUMP = 30,

        /// <summary>LABEL.</summary>
        LABEL = 31,

        /// <summary>USER.</summary>
        USER = 32,
    }
}
