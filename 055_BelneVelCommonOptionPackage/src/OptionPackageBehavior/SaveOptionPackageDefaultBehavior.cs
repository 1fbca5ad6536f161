/*
 * Default save behavior that never reports cancellation and exposes a progress object created once
 * in the constructor.
 */
using Syritia.Components;
using BelneVel.AFApplicationCore.UnitTesting.Mocks;

namespace BelneVel.Common.OptionPackage.OptionPackageBehavior
{
    public class SaveOptionPackageDefaultBehavior : ISaveOptionPackageBehavior
    {
        public SaveOptionPackageDefaultBehavior()
        {
            this.Progress = new ProgressMock();
        }

        public bool IsCanceled
        {
            get { return false; }
        }

        public IProgress Progress { get; }
    }
}
