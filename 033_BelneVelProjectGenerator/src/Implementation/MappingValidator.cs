/*
 * Checks topology mappings for three kinds of problem: a child id referenced more than once across
 * all topology mappings, children that resolve to no mapping, and cycles between topology
 * mappings. Child ids are resolved through the injected IMappingReader, so these checks read
 * mapping files under its current MappingPath. ValidateChildrenTopology recurses into child
 * topology mappings and keeps the ancestor ids of the current call in topologyPath. That set is
 * shared across calls on one instance and is empty again after each top-level call, whether it
 * returns or throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BelneVel.ProjectGenerator.Mappings;

namespace BelneVel.ProjectGenerator.Implementation
{
    public class MappingValidator
    {
        private readonly IMappingReader mappingReader;

        /// <summary>
        /// Holds the ids of the mappings above the one currently being validated.
        /// </summary>
        private readonly HashSet<string> topologyPath = new HashSet<string>();

        public MappingValidator(IMappingReader mappingReader)
        {
            this.mappingReader = mappingReader;
        }

        /// <summary>
        /// Every duplicate is logged before the single exception is thrown, so one run reports all
        /// offenders.
        /// </summary>
        public void CheckMultipleChildReferences(List<Mapping> bsiMappings)
        {
            var _TopologyMappings = (from _TopologyMapping in bsiMappings.OfType<TopologyMapping>() select _TopologyMapping).ToList();
            // Children are flattened across all topology mappings and grouped by ChildId. The
            // inner from repeats each key once per group member, hence Distinct. Example: child X
            // under parents A and B forms a group of two and is logged with parents "A, B". X
            // listed twice under A alone is reported too, with parent "A".
            var _Duplicates = (from _TopologyMapping in _TopologyMappings
                               from _TopologyElement in _TopologyMapping.Topologie
                               where _TopologyElement.ChildTopology != null
                               from _Child in _TopologyElement.ChildTopology.ChildElements
                               group _Child by _Child.ChildId into _ChildGroup from _Dup in _ChildGroup where _ChildGroup.Count() > 1 select _ChildGroup.Key).Distinct();
            IList<string> _DuplicatesList = _Duplicates as IList<string> ?? _Duplicates.ToList();
            foreach (string _Id in _DuplicatesList)
            {
                string duplicateId = _Id;
                var _TopologyMappingsWithDuplicates = from _TopologyMapping in _TopologyMappings
                                                      where _TopologyMapping.Topologie != null
                                                      where _TopologyMapping.Topologie.Any(t => t.ChildTopology != null
                                                           && (t.ChildTopology.ChildElements != null && (t.ChildTopology != null && (t.ChildTopology.ChildElements.Any(c => (c.ChildId != null && c.ChildId.Equals(duplicateId)))))))
                                                      select _TopologyMapping;
                StringBuilder _StringBuilder = new StringBuilder();
                foreach (TopologyMapping _TopologyMappingWithDuplicate in _TopologyMappingsWithDuplicates)
                {
                    _StringBuilder.Append(_TopologyMappingWithDuplicate.Id + ", ");
                }

                // Removes the trailing separator left by the loop.
                String _Parents = _StringBuilder.ToString().TrimEnd(' ', ',');

                LogHelper.WriteError("The BSI part '{0}' is referenced as child from several parent-BSI parts '{1}', but can only be referenced once.", 587, _Id, _Parents);
            }

            // Throws only after logging, and only if at least one duplicate was found.
            if (_DuplicatesList.Any())
                throw MessageHelper.CreateException(BelneVel.CoreUtil.ExceptionHandling.ExceptionSource.Configuration, ProjectGeneratorErrorCode.TooManyReferences);
        }

        /// <summary>
        /// Returns true if any missing child anywhere in the subtree was treated as an error. With
        /// treatAsError false, missing children only log warnings and the result stays false.
        /// </summary>
        public bool ValidateChildrenTopology(TopologyMapping topologyMapping, bool treatAsError = true)
        {
            var missingMappings = false;
            foreach (var topologieElement in topologyMapping.Topologie)
            {
                if (topologieElement.ChildTopology == null)
                    continue;
                foreach (var child in topologieElement.ChildTopology.ChildElements)
                {
                    // Each lookup goes through CreateMapping, so KRob entries win over per-id and
                    // general mapping files.
                    var mapping = this.mappingReader.CreateMapping(child.ChildId);
                    var childTopologyMapping = mapping as TopologyMapping;

                    if (mapping == null)
                    {
                        if (treatAsError)
                        {
                            LogHelper.WriteError(
                                "The referenced child BSI part '{0}' of mapping '{1}' is missing! Please check mapping file!",
                                158, child.ChildId, topologyMapping.Id);
                            missingMappings = true;
                        }
                        else
                        {
                            LogHelper.WriteWarning(
                                "The referenced child BSI part '{0}' of mapping '{1}' is missing! Please check mapping file!",
                                158, child.ChildId, topologyMapping.Id);
                        }
                    }

                    // The ids on the current recursion path are tracked, so a topology cycle is reported.
                    if (childTopologyMapping != null)
                    {
                        // A child equal to its parent or to any ancestor throws. Example for A → B
                        // → A: validating A adds A to the path, then validating B finds child A in
                        // {A} and throws.
                        if (childTopologyMapping.Id == topologyMapping.Id || this.topologyPath.Contains(childTopologyMapping.Id))
                            throw new InvalidOperationException(string.Format("The child BSI part '{0}' of mapping '{1}' forms a cycle! Please check mapping file!", child.ChildId, topologyMapping.Id));
                        this.topologyPath.Add(topologyMapping.Id);
                        try
                        {
                            // Non-topology children are not descended into. The recursive result
                            // is ORed in, so one missing child deep in the tree marks the whole
                            // result.
                            missingMappings |= this.ValidateChildrenTopology(childTopologyMapping, treatAsError);
                        }
                        finally
                        {
                            // The finally removes the id even when the recursion throws, so
                            // topologyPath stays correct for later calls on this instance.
                            this.topologyPath.Remove(topologyMapping.Id);
                        }
                    }
                }
            }

            return missingMappings;
        }
    }
}
