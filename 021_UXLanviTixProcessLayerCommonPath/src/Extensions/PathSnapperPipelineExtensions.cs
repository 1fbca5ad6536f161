/*
 * Replaces a path snapper pipeline's stages while keeping its modifier-key processors and its
 * creator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using TelveVo.UX.PathSnapper;

namespace UX.LanviTix.ProcessLayer.Common.Path.Extensions
{
    public static class PathSnapperPipelineExtensions
    {
        public static void SetStages(this IPathSnapperPipeline pipeline, IEnumerable<IPathSnapperStage> stages)
        {
            if (pipeline == null)
            {
                throw new ArgumentNullException("pipeline");
            }
            // The processors are copied into a list before Clear and added back afterwards, and
            // the creator is saved and reassigned the same way.
            var processors = pipeline.Processors.ToList();
            IPathCreator creator = pipeline.Creator;
            pipeline.Clear();
            foreach (KeyValuePair<ModifierKeys, IPathFilter> kvp in processors)
            {
                pipeline.Processors.Add(kvp);
            }
            pipeline.Creator = creator;
            // A null stage sequence is allowed; the pipeline then gets no stages added after
            // Clear.
            if (stages != null)
            {
                foreach (IPathSnapperStage pathSnapperStage in stages)
                {
                    pipeline.Stages.Add(pathSnapperStage);
                }
            }
        }
    }
}
