/*
 * Internal contract, extending IUpgrader, for updating a solution while reporting progress through
 * an event.
 */
using System;
using System.ComponentModel;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.AtomsServices.Interfaces;

namespace BelneVel.BrisaLio.SolutionUpdateUtilities
{
    internal interface IUpdater : IUpgrader
    {
        event ProgressChangedEventHandler ProgressChanged;
        /// <summary>
        /// UpdateSolution takes no arguments, so the stores, version and file name it works on are
        /// supplied here.
        /// </summary>
        void Initialize(IObjectStore originalStore, IObjectStore helperStore, Version solutionVersion, string solutionFileName);
        UpdateResult UpdateSolution();
    }
}
