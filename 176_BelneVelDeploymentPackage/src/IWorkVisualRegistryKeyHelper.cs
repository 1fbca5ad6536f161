/*
 * Disposable helper that is given a ProjectInfo as the current project.
 */
using System;
using BelneVel.Contracts;



namespace BelneVel.DeploymentPackage
{

    public interface IWorkVisualRegistryKeyHelper : IDisposable
    {

        void SetCurrentProjectInfo(ProjectInfo projectInfo);

    }

}
