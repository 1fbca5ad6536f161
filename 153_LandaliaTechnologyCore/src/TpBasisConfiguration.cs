using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Landalia.TechnologyCore.Properties;

namespace Landalia.TechnologyCore
{
    /// <summary>
    /// Represents a basis technology configuration.
    /// </summary>
    public class TpBasisConfiguration : ITpBasisConfiguration, INotifyPropertyChanged
    {
        /// <summary>
        /// Gets the configuration with the default HOP version.
        /// </summary>
        public static ITpBasisConfiguration Default { get; } = new TpBasisConfiguration();

        /// <summary>
        /// HOP is available by default. Only FromVersion or an explicit set turns it off.
        /// </summary>
        private HopVersion availableHopVersion = HopVersion.Hop;

        private TimerVersion availableTimerVersion;

        private IEnumerable<String> availableMotionModes = new List<String>();

        private bool consolidateIoInlineForms;

        /// <summary>
        /// Matches what ComputeMaximumCartesianVelocity returns for controllers older than 8.6.8.
        /// </summary>
        private double maximumCartesianVelocity = 2;

        private bool motionSyncAvailable;

        private IEnumerable<ITeamMember> teamMembers = new List<ITeamMember>();

        private IEnumerable<IWorkSpace> workSpaces = new List<IWorkSpace>();

        private bool enableRemoteCommands;

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets the <see cref="ITeamMember"/> instances that are relevant for generating the Configuration XML.
        /// </summary>
        public IEnumerable<ITeamMember> TeamMembers
        {
            get
            {
                return teamMembers;
            }

            set
            {
                // Equals on collections compares references, so a new list with the same items
                // still raises PropertyChanged.
                if (Equals(value, teamMembers))
                {
                    return;
                }

                teamMembers = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Gets the <see cref="IWorkSpace"/> instances that are relevant for generating the Configuration XML.
        /// </summary>
        public IEnumerable<IWorkSpace> WorkSpaces
        {
            get
            {
                return workSpaces;
            }
            set
            {
                if (Equals(value, workSpaces))
                {
                    return;
                }

                workSpaces = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a function that is used to filter imported inline forms.
        /// If <c>null</c>, all inline forms that were set to this configuration via <see cref="TpBasis"/> constructor are available.
        /// If not <c>null</c>, an inline form is used when this filter returns <c>true</c> for the inline form's name.
        /// Default is a filter that accepts every inline form.
        /// </summary>
        public Func<String, Boolean> Filter { get; set; } = name => true;

        public bool EnableRemoteCommands
        {
            get
            {
                return enableRemoteCommands;
            }
            set
            {
                if (Equals(value, enableRemoteCommands))
                {
                    return;
                }
                enableRemoteCommands = value;
                RaisePropertyChanged();
            }
        }

        /// <inheritdoc />
        public bool MotionSyncAvailable
        {
            get
            {
                return motionSyncAvailable;
            }
            set
            {
                if (Equals(value, motionSyncAvailable))
                {
                    return;
                }

                motionSyncAvailable = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the available HOP version.
        /// </summary>
        public HopVersion HopVersion
        {
            get
            {
                return availableHopVersion;
            }
            set
            {
                if (availableHopVersion == value)
                {
                    return;
                }

                availableHopVersion = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="TimerVersion"/>.
        /// </summary>
        public TimerVersion TimerVersion
        {
            get
            {
                return availableTimerVersion;
            }
            set
            {
                if (availableTimerVersion == value)
                {
                    return;
                }

                availableTimerVersion = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the maximum cartesian velocity.
        /// Defaults to <c>2</c>.
        /// </summary>
        public Double MaximumCartesianVelocity
        {
            get
            {
                return maximumCartesianVelocity;
            }
            set
            {
                if (maximumCartesianVelocity.Equals(value))
                {
                    return;
                }

                maximumCartesianVelocity = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the IO inline forms should be consolidated into a single command.
        /// </summary>
        public bool ConsolidateIoInlineForms
        {
            get
            {
                return consolidateIoInlineForms;
            }
            set
            {
                if (value == consolidateIoInlineForms)
                {
                    return;
                }

                consolidateIoInlineForms = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the available motion modes.
        /// </summary>
        public IEnumerable<String> AvailableMotionModes
        {
            get
            {
                return availableMotionModes;
            }
            set
            {
                if (Equals(value, availableMotionModes))
                {
                    return;
                }

                availableMotionModes = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Computes the actual HOP version.
        /// </summary>
        /// <param name="version">The robot controller version.</param>
        /// <returns>The actual HOP version.</returns>
        public static HopVersion ComputeHopVersion(Version version)
        {
            // Worked examples: 8.6.5 gives None, 8.6.7 gives Hop, 8.6.8 gives HopWithTriggers,
            // 8.7.2 gives Hop, 8.7.3 and 8.8.0 give HopWithTriggers. A null version throws an
            // ArgumentNullException from the comparison.
            if (version < new Version("8.6.6"))
            {
                return HopVersion.None;
            }

            // This branch compares only Minor, so it relies on the earlier check that the version
            // is at least 8.6.6. A version such as 9.6.0 also lands here.
            if (version.Minor == 6)
            {
                if (version.Build >= 8)
                {
                    return HopVersion.HopWithTriggers;
                }

                return HopVersion.Hop;
            }

            if (version.Minor == 7)
            {
                // 8.7.3 is the first version with HOP and trigger settings functionality
                if (version.Build < 3)
                {
                    return HopVersion.Hop;
                }

                return HopVersion.HopWithTriggers;
            }

            return HopVersion.HopWithTriggers;
        }

        /// <summary>
        /// Computes the actual timer version.
        /// </summary>
        /// <param name="version">The robot controller version.</param>
        /// <returns>The actual timer version.</returns>
        public static TimerVersion ComputeTimerVersion(Version version)
        {
            // For example, 8.5.9 gives TimerOnly and 8.6.0 gives TimerWithActionTimer.
            if (version < new Version("8.6.0"))
            {
                return TimerVersion.TimerOnly;
            }

            return TimerVersion.TimerWithActionTimer;
        }

        /// <summary>
        /// Computes the actual maximum Cartesian velocity.
        /// </summary>
        /// <param name="version">The robot controller version.</param>
        /// <returns>The maximum Cartesian velocity.</returns>
        public static Int32 ComputeMaximumCartesianVelocity(Version version)
        {
            // For example, 8.6.7 gives 2 and 8.6.8 gives 3. The result is an integer, widened to
            // double when assigned.
            if (version < new Version(8, 6, 8))
            {
                return 2;
            }

            return 3;
        }

        /// <summary>
        /// Creates a <see cref="TpBasisConfiguration"/> for the specified version.
        /// </summary>
        /// <param name="versionString">The version string to interprete.</param>
        /// <returns>The <see cref="TpBasisConfiguration"/> based on <paramref name="versionString"/>.</returns>
        public static TpBasisConfiguration FromVersion(String versionString)
        {
            // A string that does not parse falls back to the defaults (HOP on, default timer
            // version, velocity 2) instead of throwing.
            return Version.TryParse(versionString, out var version)
                ? FromVersion(version)
                : new TpBasisConfiguration();
        }

        /// <summary>
        /// Creates a <see cref="TpBasisConfiguration"/> for the specified version.
        /// </summary>
        /// <param name="version">The version to interprete.</param>
        /// <returns>The <see cref="TpBasisConfiguration"/> based on <paramref name="version"/>.</returns>
        public static TpBasisConfiguration FromVersion(Version version)
        {
            // Only the version-dependent settings are set. All other settings keep their defaults.
            return new TpBasisConfiguration
            {
                HopVersion = ComputeHopVersion(version),
                TimerVersion = ComputeTimerVersion(version),
                MaximumCartesianVelocity = ComputeMaximumCartesianVelocity(version)
            };
        }

        /// <summary>
        /// Notifies <see cref="PropertyChanged"/> about the property change.
        /// </summary>
        /// <param name="propertyName">The name of the property.</param>
        [NotifyPropertyChangedInvocator]
        protected virtual void RaisePropertyChanged([CallerMemberName] String propertyName = null)
        {
            // The name is filled in by the compiler from the calling property, so setters call
            // this with no argument.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
