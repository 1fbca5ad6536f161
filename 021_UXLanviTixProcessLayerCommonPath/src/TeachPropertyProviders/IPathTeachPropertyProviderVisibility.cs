/*
 * Decides visibility from the whole pipeline and names the snapper stage type it depends on.
 */
using System;
using TelveVo.UX.PathSnapper;

namespace UX.LanviTix.ProcessLayer.Common.Path.TeachPropertyProviders
{
  public interface IPathTeachPropertyProviderVisibility
  {
    bool CanDisplay(IPathSnapperPipeline pipeline);

    Type RelevantSnapperStageType { get; }
  }
}
