namespace BelneVel.Common.Technology.TechHandler2
{
    using System;
    using KRV = BelneVel.Common.ApplicationServices.Interfaces.VariableProvider;

    /// <summary>
    /// Class which encapsules the ipo mode.
    /// Can be used as an enum.
    /// </summary>
    public class IpoMode
    {
        /// <summary>
        /// Value of the ipo mode.
        /// </summary>
        private readonly int value;

        /// <summary>
        /// The constructor is private, so the two static fields are the only instances.
        /// </summary>
        private IpoMode(int value)
        {
            this.value = value;
        }

        /// <summary>
        /// Base
        /// </summary>
        public static IpoMode Base = new IpoMode(1);

        /// <summary>
        /// TCP
        /// </summary>
        public static IpoMode Tcp = new IpoMode(0);

        /// <summary>
        /// Creates the appropriate jogging mode for this ipo mode
        /// </summary>
        /// <returns>The jogging mode</returns>
        public KRV.IpoMode ToJoggingMode()
        {
            // Each internal value maps to the jogging mode of the same name; any other value
            // throws.
            switch (this.value)
            {
                case 0:
                    {
                        return KRV.IpoMode.Tcp;
                    }

                case 1:
                    {
                        return KRV.IpoMode.Base;
                    }

                default:
                    {
                        throw new NotSupportedException();
                    }
            }
        }
    }
}
