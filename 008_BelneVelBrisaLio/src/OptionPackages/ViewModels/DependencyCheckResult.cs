using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using BelneVel.AtomsServices.Interfaces.EitherOptionDependency;
using BelneVel.Contracts.DeviceInfo;

namespace BelneVel.BrisaLio.OptionPackages.ViewModels
{
    /// <summary>
    ///     Class to hold different kind of check methods results
    /// </summary>
    public class DependencyCheckResult
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="DependencyCheckResult" /> class.
        /// </summary>
        public DependencyCheckResult()
        {
            // Both lists start empty, so a new result counts as successful until a missing
            // dependency is added.
            MissingDependencies = new List<Dependency>();
            MissingEitherOptionDependencies = new List<EitherOptionDependency>();
        }

        /// <summary>
        ///     Gets missing dependencies.
        /// </summary>
        public IList<Dependency> MissingDependencies { get; private set; }

        /// <summary>
        ///     Gets missing either option dependencies.
        /// </summary>
        public IList<EitherOptionDependency> MissingEitherOptionDependencies { get; private set; }

        /// <summary>
        ///     Gets or sets a value indicating whether restart needed.
        /// </summary>
        public bool RestartNeeded { get; set; }

        /// <summary>
        ///     Gets a value indicating whether the check was successful.
        /// </summary>
        [SuppressMessage("ReSharper", "MemberCanBeMadeStatic.Global", Justification = "Used with data binding.")]
        public bool Successful
        {
            // Only MissingDependencies decides success. Missing either-option dependencies and
            // RestartNeeded do not affect it.
            get
            {
                // missing optional dependencies are ok for the moment
                return MissingDependencies.Count <= 0;
            }
        }
    }
}
