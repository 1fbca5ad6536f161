/*
 * Exposes the controller's signals grouped into analog and digital inputs and outputs. On first
 * access, each group property filters GetSignals by a substring of the signal's full name. It then
 * caches the resulting collection in its own field for the lifetime of this object.
 */
using Syritia.SignalConnection;
using JetBrains.Annotations;
using BelneVel.CoreUtil.DependencyInjection;

namespace Landalia.WorkVisual.Scripting.FieldbusConfiguration.Implementation
{
    internal class ScriptingKrcSignalProvider : ScriptingSignalProvider, IScriptingKrcSignalProvider
    {
        /// <summary>
        /// Each field stays null until its property is first read, then holds the cached group.
        /// </summary>
        private ScriptingSignalCollection analogInputs;
        private ScriptingSignalCollection analogOutputs;
        private ScriptingSignalCollection digitalInputs;
        private ScriptingSignalCollection digitalOutputs;

        public ScriptingKrcSignalProvider(
            [NotNull] IContainer container,
            [NotNull] ISignalProvider originalObject)
            : base(container, originalObject)
        {
            
        }

        public IScriptingSignalCollection AnalogInputs
        {
            get
            {
                // The group is cached after the first read, so signals added to the provider later
                // do not appear.
                if (analogInputs != null)
                {
                    return analogInputs;
                }

                // The group is built from a full pass over GetSignals, which wraps every signal of
                // the provider.
                analogInputs = new ScriptingSignalCollection();

                foreach (var signal in GetSignals())
                {
                    // This is an ordinal, case-sensitive substring test on the full name. A name
                    // containing several of the four markers lands in each matching group.
                    if (signal.FullName.Contains("AnalogInput"))
                    {
                        analogInputs.Add(signal);
                    }
                }

                return analogInputs;
            }
        }

        public IScriptingSignalCollection AnalogOutputs
        {
            get
            {
                if (analogOutputs != null)
                {
                    return analogOutputs;
                }

                analogOutputs = new ScriptingSignalCollection();

                foreach (var signal in GetSignals())
                {
                    if (signal.FullName.Contains("AnalogOutput"))
                    {
                        analogOutputs.Add(signal);
                    }
                }

                return analogOutputs;
            }
        }

        public IScriptingSignalCollection DigitalInputs
        {
            get
            {
                if (digitalInputs != null)
                {
                    return digitalInputs;
                }

                digitalInputs = new ScriptingSignalCollection();

                foreach (var signal in GetSignals())
                {
                    if (signal.FullName.Contains("DigitalInput"))
                    {
                        digitalInputs.Add(signal);
                    }
                }

                return digitalInputs;
            }
        }

        public IScriptingSignalCollection DigitalOutputs
        {
            get
            {
                // Reading all four groups walks the provider's signals four times, once per group.
                if (digitalOutputs != null)
                {
                    return digitalOutputs;
                }

                digitalOutputs = new ScriptingSignalCollection();

                foreach (var signal in GetSignals())
                {
                    if (signal.FullName.Contains("DigitalOutput"))
                    {
                        digitalOutputs.Add(signal);
                    }
                }

                return digitalOutputs;
            }
        }
    }
}
