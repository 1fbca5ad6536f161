/*
 * Queries injection handlers registered for "MovementSynchronization", always passing the movement
 * or blob under the key "Movement", and reduces the handlers' answers to one value. Boolean
 * queries are ORed, so any handler answering true wins and no answers mean false. String queries
 * take the first answer, or the first non-empty one for sync marks.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.Common.Technology.AbstractionLayer.BlobCreation;
using BelneVel.Common.Technology.Common.Injection;
using BelneVel.Common.Technology.MovementBasics;
using BelneVel.Common.Technology.RoboTeam.Interfaces;

namespace BelneVel.Common.Technology.RoboTeam
{
    public class InjectionFacade : IInjectionFacade
    {
        private readonly IInjectionManager injectionManager;

        public InjectionFacade(IInjectionManager injectionManager)
        {
            this.injectionManager = injectionManager;
        }
        
        public IInjectionManager InjectionManager => this.injectionManager;

        public bool GetDenySynchronization(MovementBase movementBase)
        {
            var parameters = new InjectionParameters
            {
                {"Movement", movementBase}
            };

            // Copying into a list enumerates the handlers once, so Any and Aggregate see the same
            // results.
            var results = new List<bool>(this.injectionManager.Raise<bool>("MovementSynchronization", "GetDenySynchronization", parameters));

            if (results.Any())
            {
                // Aggregate without a seed throws on an empty sequence, which the Any check
                // prevents; for example, answers false, true, false give true.
                return results.Aggregate((c, n) => c | n);
            }

            return false;
        }

        public string GetSoftkeyBarName(MovementBase movementBase)
        {
            var parameters = new InjectionParameters
            {
                {"Movement", movementBase}
            };

            // Takes the first answer even if it is empty, and null when no handler answers;
            // SoftkeyBarName treats both as no override.
            return this.injectionManager.Raise<string>("MovementSynchronization", "GetSoftKeyBarName", parameters).FirstOrDefault();
        }

        public string GetSyncMarkForSplMovement(BlobBase movementBlob)
        {
            var injectionParameter = new InjectionParameters
            {
                {"Movement", movementBlob}
            };

            // Unlike the other queries, this one passes a BlobBase rather than a MovementBase as
            // the movement.
            return RaiseGetSyncMark(injectionParameter, "GetSyncMarkCodeGeneration");
        }

        public bool IsSyncChangeDenied(MovementBase movementBase)
        {
            var injectionParameters = new InjectionParameters
            {
                {"Movement", movementBase}
            };

            var denySyncChange = new List<bool>(this.InjectionManager.Raise<bool>("MovementSynchronization", "GetDenySyncChange", injectionParameters)) ;

            if (denySyncChange.Count > 0)
            {
                return denySyncChange.Aggregate((c, n) => c | n);
            }

            return false;
        }

        public string GetSyncMarkOverride(MovementBase movementBase)
        {
            var injectionParam = new InjectionParameters
            {
                {"Movement", movementBase}
            };

            return RaiseGetSyncMark(injectionParam, "GetSyncMarkIlfGeneration");
        }

        private string RaiseGetSyncMark(InjectionParameters injectionParameters, string method)
        {
            // Skips null or empty answers, so a later handler's mark is used when earlier ones
            // return nothing; the result is null if no handler has a mark.
            return
                this.injectionManager.Raise<string>(
                    "MovementSynchronization",
                    method,
                    injectionParameters).FirstOrDefault(sm => !string.IsNullOrEmpty(sm));
        }
    }
}
