/*
 * Checks a set of option packages against one another's declared dependencies. It finds required
 * options that are absent or present only in an unsupported version, either-option groups not met
 * by exactly one option, and chains of option dependencies that loop back on themselves. Only
 * dependencies of type Option that are not flagged to be ignored in option management are
 * considered. Each per-set method runs its per-option check on every package against the whole set
 * and keeps only packages with findings. Circular detection builds a dependency tree per root,
 * flattens it into chains, keeps the chains that end on the root's name, and drops duplicates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.AtomsServices.Interfaces.EitherOptionDependency;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.Contracts.DeviceInfo;
using BelneVel.Contracts.OptionPackage;

namespace BelneVel.DeploymentPackage.OptionPackage.Dependencies
{
    public class OptionPackageDependencyValidator : IDependencyValidator
    {
        #region Private Fields

        /// <summary>
        /// Supplies the either-option groups for each package; only the either-option checks use
        /// it.
        /// </summary>
        private readonly IEitherOptionDependenciesAccessor eitherOptionDependenciesAccessor;

        #endregion

        #region Constructor

        public OptionPackageDependencyValidator([NotNull] IEitherOptionDependenciesAccessor eitherOptionDependenciesAccessor)
        {
            this.eitherOptionDependenciesAccessor = eitherOptionDependenciesAccessor ?? throw new ArgumentNullException(nameof(eitherOptionDependenciesAccessor));
        }

        #endregion

        #region Public Methods and Operators

        public IEnumerable<Tuple<LandaliaOptionPackage, IEnumerable<Dependency>>> CollectMissingDependencies(IEnumerable<LandaliaOptionPackage> options)
        {
            return CollectDependencies(options, CollectMissingDependencies);
        }

        /// <summary>
        /// A dependency is missing when no package in options has its identifier together with a
        /// supported version; with no version list, any package of that name satisfies it.
        /// </summary>
        public IEnumerable<Dependency> CollectMissingDependencies(LandaliaOptionPackage option, IEnumerable<LandaliaOptionPackage> options)
        {
            return CollectWorkVisualRelevantOptionDependencies(option).Where(d => HasMissingDependency(d, options));
        }

        public IEnumerable<Tuple<LandaliaOptionPackage, IEnumerable<Dependency>>> CollectNotSupportedDependencies(IEnumerable<LandaliaOptionPackage> options)
        {
            return CollectDependencies(options, CollectNotSupportedDependencies);
        }

        /// <summary>
        /// Reports dependencies for which some package in options has the required name and a
        /// version matching an entry marked as not supported.
        /// </summary>
        public IEnumerable<Dependency> CollectNotSupportedDependencies(LandaliaOptionPackage option, IEnumerable<LandaliaOptionPackage> options)
        {
            return CollectWorkVisualRelevantOptionDependencies(option).Where(d => HasNotSupportedDependency(d, options));
        }

        public IEnumerable<Tuple<LandaliaOptionPackage, IEnumerable<EitherOptionDependency>>> CollectMissingEitherOptionDependencies(IEnumerable<LandaliaOptionPackage> options)
        {
            return CollectDependencies(options, CollectMissingEitherOptionDependencies);
        }

        /// <summary>
        /// Each group must be met by exactly one of its dependencies; zero met and two or more met
        /// both count as a conflict.
        /// </summary>
        public IEnumerable<EitherOptionDependency> CollectMissingEitherOptionDependencies(LandaliaOptionPackage option, IEnumerable<LandaliaOptionPackage> options)
        {
            return eitherOptionDependenciesAccessor.GetEitherOptionDependencies(option).Where(d => HasEitherDependencyConflict(d, options));
        }

        /// <summary>
        /// Example: with A depending on B and B on A, root A yields chain A,B,A and root B yields
        /// B,A,B; both give the key set {A_B, B_A}, so only the first chain is kept. Empty chains
        /// are discarded before comparison.
        /// </summary>
        public IEnumerable<IEnumerable<LandaliaOptionPackage>> CollectCircularDependencies(IEnumerable<LandaliaOptionPackage> options)
        {
            return options.Select(root => CollectCircularDependencies(root, options))
                          .SelectMany(chains => chains.Where(chain => chain.Any()))
                          .Aggregate(Enumerable.Empty<Tuple<IEnumerable<LandaliaOptionPackage>, HashSet<string>>>(), (accumulator, chain) =>
                          {
                              // Keys are built from the chain's left/right pairs as "left_right";
                              // comparing sets instead of sequences makes chains that differ only
                              // in starting point or order count as the same.
                              var hashedChain = new HashSet<string>(chain.TransformPairs((left, right) => $"{left.Name}_{right.Name}"));

                              if (accumulator.Any(tuple => tuple.Item2.SetEquals(hashedChain)))
                              {
                                  return accumulator;
                              }

                              return accumulator.InsertLast(Tuple.Create(chain, hashedChain));
                          })
                          .Select(tuple => tuple.Item1);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Expands option into the packages its relevant dependencies name, recursing into each;
        /// touchedOptions holds the names on the current path. Only names are compared here, so
        /// versions do not affect the tree, and every package in options with a matching name gets
        /// its own branch.
        /// </summary>
        private static DependencyTree.Node BuildTree(LandaliaOptionPackage option, IEnumerable<LandaliaOptionPackage> options, IEnumerable<LandaliaOptionPackage> touchedOptions)
        {
            var dependencies = CollectWorkVisualRelevantOptionDependencies(option);
            var referenceNodes = options.Where(o => dependencies.Any(d => MeetsNameRequirement(d, o)))
                                        .Select(node =>
                                        {
                                            // A package already on the path becomes a leaf, which
                                            // ends the recursion on a cycle while still keeping
                                            // the closing edge, so the chain ends on the repeated
                                            // name that IsCircular checks.
                                            if (touchedOptions.Any(touchedOption => node.Name == touchedOption.Name))
                                            {
                                                return DependencyTree.CreateLeaf(node);
                                            }

                                            return BuildTree(node, options, touchedOptions.InsertFirst(node));
                                        });

            return DependencyTree.CreateNode(option, referenceNodes);
        }

        private static IEnumerable<Tuple<LandaliaOptionPackage, IEnumerable<T>>> CollectDependencies<T>(IEnumerable<LandaliaOptionPackage> options, Func<LandaliaOptionPackage, IEnumerable<LandaliaOptionPackage>, IEnumerable<T>> collect)
        {
            // Each option is checked against the whole set, itself included, and options without
            // findings are dropped.
            return options.Select(option => Tuple.Create(option, collect(option, options))).Where(tuple => tuple.Item2.Any());
        }

        private static IEnumerable<Dependency> CollectWorkVisualRelevantOptionDependencies(LandaliaOptionPackage option)
        {
            return CollectWorkVisualRelevantOptionDependencies(option, o => o.OptionData.Dependencies);
        }

        private static IEnumerable<Dependency> CollectWorkVisualRelevantOptionDependencies(EitherOptionDependency requirement)
        {
            return CollectWorkVisualRelevantOptionDependencies(requirement, r => r.Dependencies);
        }

        private static IEnumerable<Dependency> CollectWorkVisualRelevantOptionDependencies<T>(T source, Func<T, IEnumerable<Dependency>> getDependencies)
        {
            return getDependencies(source).Where(IsOptionDependency).Where(IsCheckedInWorkVisualOptionManagement);
        }

        /// <summary>
        /// Returns every path from node down to a leaf, each starting with node.Option. Example: A
        /// with leaf children B and C gives A,B and A,C; a node without dependencies gives the
        /// single chain holding only itself.
        /// </summary>
        private static IEnumerable<IEnumerable<LandaliaOptionPackage>> GetReferenceChains(DependencyTree.Node node)
        {
            if (node.Dependencies.Count != 0)
            {
                return node.Dependencies.Select(GetReferenceChains).SelectMany(chains => chains.Select(chain => chain.InsertFirst(node.Option)));
            }

            IEnumerable<IEnumerable<LandaliaOptionPackage>> chains = new[] { new[] { node.Option } };

            return chains;
        }

        private static bool HasEitherDependencyConflict(EitherOptionDependency requirement, IEnumerable<LandaliaOptionPackage> options)
        {
            // Counts matching dependencies, not packages: two dependencies satisfied by the same
            // package still count as two.
            return CollectWorkVisualRelevantOptionDependencies(requirement).Count(d => HasSupportedDependency(d, options)) != 1;
        }

        private static bool HasMissingDependency(Dependency requirement, IEnumerable<LandaliaOptionPackage> options)
        {
            return !options.Any(option => MeetsSupportedRequirements(requirement, option));
        }

        private static bool HasNotSupportedDependency(Dependency requirement, IEnumerable<LandaliaOptionPackage> options)
        {
            return options.Any(option => MeetsNotSupportedRequirements(requirement, option));
        }

        private static bool HasNoVersionRequirement(Dependency requirement)
        {
            // A null or empty version list means any version of the named option is acceptable.
            return requirement.Versions == null || requirement.Versions.Count == 0;
        }

        private static bool HasSupportedDependency(Dependency requirement, IEnumerable<LandaliaOptionPackage> options)
        {
            return options.Any(option => MeetsSupportedRequirements(requirement, option));
        }

        private static bool IsCheckedInWorkVisualOptionManagement(Dependency dependency)
        {
            return !dependency.IgnoreDependencyInWoVOptionManagement;
        }

        private static bool IsCircular(IEnumerable<LandaliaOptionPackage> chain)
        {
            // A one-element chain is not treated as a loop even though its first and last entries
            // are equal.
            return chain.Count() > 1 && chain.First().Name == chain.Last().Name;
        }

        private static bool IsOptionDependency(Dependency dependency)
        {
            return dependency.DependencyType == DependencyType.Option;
        }

        private static bool MeetsNameRequirement(Dependency requirement, LandaliaOptionPackage option)
        {
            return requirement.Identifier == option.Name;
        }

        private static bool MeetsNotSupportedRequirements(Dependency requirement, LandaliaOptionPackage option)
        {
            return MeetsNameRequirement(requirement, option) && MeetsNotSupportedVersionRequirement(requirement, option);
        }

        private static bool MeetsNotSupportedVersionRequirement(Dependency requirement, LandaliaOptionPackage option)
        {
            // A dependency without a version list has no versions marked as not supported.
            return !HasNoVersionRequirement(requirement) && requirement.Versions.Where(v => !v.IsSupported).Any(v => MeetsVersionRequirement(v.Version, option.Version));
        }

        private static bool MeetsSupportedRequirements(Dependency requirement, LandaliaOptionPackage option)
        {
            return MeetsNameRequirement(requirement, option) && MeetsSupportedVersionRequirement(requirement, option);
        }

        private static bool MeetsSupportedVersionRequirement(Dependency requirement, LandaliaOptionPackage option)
        {
            // Without a version list every version passes; otherwise option.Version must match at
            // least one entry flagged IsSupported, so a list holding only unsupported entries
            // matches nothing.
            return HasNoVersionRequirement(requirement) || requirement.Versions.Where(v => v.IsSupported).Any(v => MeetsVersionRequirement(v.Version, option.Version));
        }

        private static bool MeetsVersionRequirement(string requirement, Version version)
        {
            // The requirement string is parsed again on every comparison; nothing is cached.
            return ConsistencyChecker.IsVersionValid(version, NuGetVersionParser.Parse(requirement));
        }

        /// <summary>
        /// Root is also the first touched entry, so a dependency back onto root becomes a leaf, and
        /// root is prepended because GetReferenceChains starts at its children. Example: A→B→A
        /// gives A,B,A and is kept; a loop B→C→B reached from A gives A,B,C,B, which is dropped
        /// here and found when B is the root.
        /// </summary>
        private IEnumerable<IEnumerable<LandaliaOptionPackage>> CollectCircularDependencies(LandaliaOptionPackage root, IEnumerable<LandaliaOptionPackage> options)
        {
            return BuildTree(root, options, new[] { root })
                   .Dependencies.Select(GetReferenceChains)
                   .SelectMany(chains => chains.Select(chain => chain.InsertFirst(root)))
                   .Where(IsCircular);
        }

        #endregion
    }
}
