using System.Linq;

namespace LanviTix.FieldBus.Wov.Implementation
{
    internal class SignalNameKeyWrapper
    {
        private readonly string[] signalNameKeySplitted;

        public SignalNameKeyWrapper(string signalNameKey)
        {
            // The key is split on every '/', so "Comp/Beh/Sig" gives three parts and a key with no
            // slash gives one part that is component and signal name alike.
            signalNameKeySplitted = signalNameKey.Split('/');
        }

        /// <summary>
        /// Behavior name property
        /// </summary>
        public string BehaviorName
        {
            get
            {
                // Only a key with exactly three parts carries a behavior name; two or four parts
                // yield null.
                if (signalNameKeySplitted.Length != 3)
                    return null;

                return signalNameKeySplitted[1];
            }
        }

        /// <summary>
        /// Component name of this signal
        /// </summary>
        public string ComponentName => signalNameKeySplitted.First();

        /// <summary>
        /// Signal name property
        /// </summary>
        public string SignalName => signalNameKeySplitted.Last();
    }
}
