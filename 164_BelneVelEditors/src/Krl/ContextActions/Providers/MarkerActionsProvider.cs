/*
 * Builds a map from analyser result ids to the quick-fix resolvers that handle them, once at
 * construction, and turns markers into context actions using that map. Resolvers come from every
 * concrete IQuickFixResolver class in the assembly of CaseMatchQuickFixResolver, created through a
 * container that holds the refactoring manager and the environment. Further resolvers come from
 * the environment when it is an IQuickFixProvider. Each resolver is filed under the ids of its
 * AnalyserIdAttribute, and a resolver whose attribute has null ids is added under every id. On a
 * query, each marker tagged with an AnalyserResult yields its hard-coded actions first and then
 * one action per resolution from each mapped resolver.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.CoreUtil.Logging;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Common.ContextActions;
using BelneVel.Editors.Common.ContextActions.Providers;
using BelneVel.Editors.Properties;
using BelneVel.Krl2.Analysers;
using BelneVel.Krl2.Contracts;
using BelneVel.Editors.Krl.QuickFix;
using System.Reflection;
using BelneVel.Editors.Common;
using BelneVel.Editors.Krl.Analysers;

namespace BelneVel.Editors.Krl.ContextActions.Providers
{
    public class MarkerActionsProvider : IContextActionsProvider
    {
        /// <summary>
        /// Keys are the ids supplied by the id provider plus any extra ids named in resolver
        /// attributes; a key may map to an empty list.
        /// </summary>
        private readonly Dictionary<string, List<IQuickFixResolver>> resolvers;

        private ITraceLogger traceLogger;


        public MarkerActionsProvider([NotNull] IEditorEnvironment environment, IResultIdProvider idProvider)
        {
            if (environment == null)
            {
                throw new ArgumentNullException(nameof(environment));
            }

            var buildinResolvers = GetBuildinQuickFixes(environment.RefactoringManager, environment);
            var environmentResolver = GetEnvironmentQuickFixes(environment);
            // Both sources are iterators, so no resolver is created until GroupResolvers
            // enumerates this sequence, which it does once.
            var allResolvers = buildinResolvers.Concat(environmentResolver);

            this.resolvers = GroupResolvers(idProvider.GetResultIds(), allResolvers);
        }

        public bool Contains(string resultId)
        {
            return resolvers.ContainsKey(resultId);
        }

        public IEnumerable<IQuickFixResolver> GetSolvers(string resultId)
        {
            // The indexer throws for an unknown id, so callers check Contains first, as
            // GetContextActions does.
            return resolvers[resultId];
        }

        public IEnumerable<IContextAction> GetAvailableActions(EditorContext context)
        {
            // This is an iterator, so these checks run only when the caller enumerates; without a
            // refactoring manager or available markers, nothing is yielded.
            if (context.RefactoringManager == null)
            {
                yield break;
            }

            var markerInfo = context.GetCached<TextMarkerInfo>();
            if (!markerInfo.MarkersAvailable)
            {
                yield break;
            }

            foreach (var contextAction in GetContextActions(markerInfo))
            {
                yield return contextAction;
            }
        }

        private IEnumerable<IContextAction> GetContextActions(TextMarkerInfo markerInfo)
        {
            foreach (var marker in markerInfo.Markers)
            {
                var analyserResult = marker.Tag as AnalyserResult;
                if (analyserResult == null) continue;

                IList<IContextAction> result;
                // Hard-coded actions are yielded before any resolver actions, and a marker can
                // produce both kinds.
                if (TryFindActions(analyserResult, out result))
                {
                    foreach (var contextAction in result)
                    {
                        yield return contextAction;
                    }
                }

                if (!Contains(analyserResult.Id))
                {
                    continue;
                }

                var markerSolvers = GetSolvers(analyserResult.Id);
                foreach (var solver in markerSolvers)
                {
                    // Every action gets the refactoring image except actions from the
                    // comment-suppression resolver, which get the suppression image.
                    var image = (object)ContextActionImages.Refactoring;

                    if (solver is SuppressWithCommentQuickFixResolver)
                    {
                        image = ContextActionImages.Suppression;
                    }

                    // Resolutions are requested again on each enumeration, and each resolution
                    // becomes its own action.
                    var resolutions = solver.ProvideResolutions(analyserResult);

                    foreach (var resolution in resolutions)
                    {
                        yield return new MarkerContextAction(solver, resolution, image);
                    }
                }
            }
        }


        /// <summary>
        /// The logger is created on first use, which happens only when an error is logged.
        /// </summary>
        private ITraceLogger TraceLogger => traceLogger ?? (traceLogger = LoggerFactory.GetLogger("BelneVel.EditorsAdapter"));


        private IEnumerable<IQuickFixResolver> GetBuildinQuickFixes(IRefactoringManager refactoringManager, IEditorEnvironment environment)
        {
            var container = new Container();
            container.Register(typeof(IRefactoringManager), refactoringManager);
            container.Register(typeof(IEditorEnvironment), environment);

            // All types in the assembly that declares CaseMatchQuickFixResolver are scanned, not
            // only that one type.
            var buildinId = typeof(CaseMatchQuickFixResolver).Assembly;
            var resolverTypes = buildinId.GetTypes()
                                         .Where(
                                                t => t.IsClass && !t.IsAbstract
                                                     && typeof(IQuickFixResolver).IsAssignableFrom(t));

            foreach (var resolverType in resolverTypes)
            {
                IQuickFixResolver resolver = null;
                try
                {
                    // A type the container cannot build is logged and skipped; a null or
                    // non-resolver result is also skipped.
                    resolver = container.Create(resolverType) as IQuickFixResolver;
                }
                catch (Exception ex)
                {
                    TraceLogger.Error(ex.Message);
                }

                if (resolver != null)
                {
                    yield return resolver;
                }
            }
        }

        private IEnumerable<IQuickFixResolver> GetEnvironmentQuickFixes(IEditorEnvironment environment)
        {
            var quickFixProvider = environment as IQuickFixProvider;
            if (quickFixProvider != null)
            {
                foreach (var resolver in quickFixProvider.GetQuickFixResolver())
                {
                    yield return resolver;
                }
            }
        }

        private Dictionary<string, List<IQuickFixResolver>> GroupResolvers(IEnumerable<string> availableAnalyserKeys, IEnumerable<IQuickFixResolver> quickFixResolvers)
        {
            var result = new Dictionary<string, List<IQuickFixResolver>>();

            foreach (var availableAnalyserKey in availableAnalyserKeys)
            {
                // Duplicate ids from the provider are ignored, and each one gets a single empty
                // list.
                if (!result.ContainsKey(availableAnalyserKey))
                {
                    result.Add(availableAnalyserKey, new List<IQuickFixResolver>());
                }
            }

            var catchAllResolvers = new List<IQuickFixResolver>();
            foreach (var quickFixResolver in quickFixResolvers)
            {
                try
                {
                    string[] resolverKeyIds;
                    // A resolver without an AnalyserIdAttribute makes this return false and is
                    // left out of the map entirely.
                    if (TryGetResolverKeyIds(quickFixResolver, out resolverKeyIds))
                    {
                        if (resolverKeyIds == null)
                        {
                            catchAllResolvers.Add(quickFixResolver);
                        }
                        else
                        {
                            foreach (var analyserKey in resolverKeyIds)
                            {
                                List<IQuickFixResolver> resolversPerAnalyserKey;
                                if (result.TryGetValue(analyserKey, out resolversPerAnalyserKey))
                                {
                                    resolversPerAnalyserKey.Add(quickFixResolver);
                                }
                                else
                                {
                                    // An id named only by a resolver gets a new entry, so Contains
                                    // is true for it as well.
                                    result.Add(analyserKey, new List<IQuickFixResolver> { quickFixResolver });
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failure while filing one resolver is logged, and filing continues with the
                    // next resolver.
                    TraceLogger.Error(ex.Message);
                }
            }

            // Catch-all resolvers are appended after the specific ones in every list. For example,
            // with provider ids A and B, R1 marked for A and R2 marked with null ids, A maps to R1
            // then R2, and B maps to R2 alone.
            if (catchAllResolvers.Any())
            {
                foreach (var resolvers in result.Values)
                {
                    resolvers.AddRange(catchAllResolvers);
                }
            }

            return result;
        }

        private bool TryGetResolverKeyIds(IQuickFixResolver resolver, out string[] result)
        {
            result = null;
            if (resolver == null)
            {
                return false;
            }

            // Only the first matching attribute is used, and attributes inherited from base
            // classes count.
            var attr = resolver.GetType().GetCustomAttributes(typeof(AnalyserIdAttribute), true).FirstOrDefault() as AnalyserIdAttribute;
            if (attr != null)
            {
                result = attr.Ids;
                return true;
            }

            return false;
        }

        private bool TryFindActions(AnalyserResult result, out IList<IContextAction> contextActions)
        {
            var actions = new List<IContextAction>();
            // Only an UnswitchedEnum result that carries both user-data entries gets the action,
            // because that action's Execute casts those two entries.
            if (result.Id == "UnswitchedEnum"
                && result.Userdata.ContainsKey("SwitchStatement")
                && result.Userdata.ContainsKey("SwitchStateDictionary"))
            {
                actions.Add(new UnswitchedEnumContextAction(result));
            }
            contextActions = actions;

            return actions.Count > 0;
        }
    }
}
