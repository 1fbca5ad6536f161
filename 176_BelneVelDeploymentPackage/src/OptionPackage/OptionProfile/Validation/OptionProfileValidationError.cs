using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.AtomsServices.Interfaces.EitherOptionDependency;
using BelneVel.DeploymentPackage.OptionPackage.Dependencies;
using BelneVel.Contracts.DeviceInfo;


namespace BelneVel.DeploymentPackage.OptionPackage.OptionProfile.Validation
{
    /// <summary>
    /// Represents an error that occuring while validating an option profile.
    /// </summary>
    public class OptionProfileValidationError
    {
        /// <summary>
        /// Protected so only the nested error kinds can be created; the base type carries no data.
        /// </summary>
        protected OptionProfileValidationError()
        {
        }

        /// <summary>
        /// Describes an error that corresponds to a specific <see cref="LandaliaOptionPackage"/>.
        /// </summary>
        internal class ErrorWithOptionPackage : OptionProfileValidationError
        {
            public LandaliaOptionPackage Option { get; private set; }

            protected ErrorWithOptionPackage([NotNull] LandaliaOptionPackage option)
            {
                // Every error tied to one package requires that package.
                this.Option = option ?? throw new ArgumentNullException(nameof(option));
            }
        }

        /// <summary>
        /// Describes an error that corresponds to a set of <see cref="LandaliaOptionPackage"/>s.
        /// </summary>
        internal class ErrorWithOptionPackages : OptionProfileValidationError
        {
            /// <summary>
            /// A copy taken at construction, so later changes to the caller's sequence do not alter
            /// the error.
            /// </summary>
            public IReadOnlyList<LandaliaOptionPackage> Options { get; private set; }

            protected ErrorWithOptionPackages([NotNull] IEnumerable<LandaliaOptionPackage> options)
            {
                // OfType drops null entries and ToList copies the rest. A null sequence yields
                // null here and is rejected on the next line, while a sequence with only nulls
                // gives an empty list.
                List<LandaliaOptionPackage> nodes = options?.OfType<LandaliaOptionPackage>().ToList();
                this.Options = nodes ?? throw new ArgumentNullException(nameof(options));
            }
        }

        /// <summary>
        /// Extends an <see cref="ErrorWithOptionPackage" /> by that option's dependencies.
        /// </summary>
        internal class ErrorWithDependencies<T> : ErrorWithOptionPackage
        {
            public IReadOnlyList<T> Dependencies { get; private set; }

            protected ErrorWithDependencies([NotNull] LandaliaOptionPackage option, [NotNull] IEnumerable<T> dependencies)
                : base(option)
            {
                // The same rule applies to dependencies: null entries are dropped, the rest is
                // copied, and only a null sequence throws.
                List<T> nodes = dependencies?.OfType<T>().ToList();
                this.Dependencies = nodes ?? throw new ArgumentNullException(nameof(dependencies));
            }
        }

        /// <summary>
        /// Describes a consistency error of an <see cref="LandaliaOptionPackage" />.
        /// </summary>
        internal class Consistency : ErrorWithOptionPackage
        {
            /// <summary>
            /// Holds the non-None value returned by the consistency checker for this package.
            /// </summary>
            public OptionPackageConsistencyErrors Error { get; private set; }

            public Consistency([NotNull] LandaliaOptionPackage option, OptionPackageConsistencyErrors error)
                : base(option)
            {
                this.Error = error;
            }
        }

        /// <summary>
        /// Describes that an <see cref="LandaliaOptionPackage" /> is missing its dependencies.
        /// </summary>
        internal class MissingDependencies : ErrorWithDependencies<Dependency>
        {
            public MissingDependencies([NotNull] LandaliaOptionPackage option, [NotNull] IEnumerable<Dependency> dependencies)
                : base(option, dependencies)
            {
            }
        }

        /// <summary>
        /// Describes that an <see cref="LandaliaOptionPackage" /> is missing its either option dependencies.
        /// </summary>
        internal class MissingEitherOptionDependencies : ErrorWithDependencies<EitherOptionDependency>
        {
            public MissingEitherOptionDependencies([NotNull] LandaliaOptionPackage option, [NotNull] IEnumerable<EitherOptionDependency> dependencies)
                : base(option, dependencies)
            {
            }
        }

        /// <summary>
        /// Describes that an <see cref="LandaliaOptionPackage" /> contains not supportes dependencies.
        /// </summary>
        internal class NotSupportedDependencies : ErrorWithDependencies<Dependency>
        {
            public NotSupportedDependencies([NotNull] LandaliaOptionPackage option, [NotNull] IEnumerable<Dependency> dependencies)
                : base(option, dependencies)
            {
            }
        }

        /// <summary>
        /// Describes that an <see cref="IEnumerable{LandaliaOptionPackage}" /> contains circular dependencies.
        /// </summary>
        internal class CircularDependencies : ErrorWithOptionPackages
        {
            /// <summary>
            /// Holds the packages that the dependency validator reported as one circular group.
            /// </summary>
            public CircularDependencies([NotNull] IEnumerable<LandaliaOptionPackage> options)
                : base(options)
            {
            }
        }

        /// <summary>
        /// Describes that an <see cref="IEnumerable{LandaliaOptionPackage}" /> contains multiple instances of an <see cref="LandaliaOptionPackage"/>.
        /// </summary>
        internal class MultipleInstances : ErrorWithOptionPackages
        {
            /// <summary>
            /// The first entry is the package the duplicates were found for. The rest are its other
            /// occurrences in profile order.
            /// </summary>
            public MultipleInstances([NotNull] IEnumerable<LandaliaOptionPackage> options)
                : base(options)
            {
            }
        }

    }
}
