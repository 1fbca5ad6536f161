/*
 * Stores rollouts by name: save, list saved names, load back as RolloutData, and delete by rollout
 * or by name, with Options overloads for Save and Load.
 */
using System.Collections.Generic;

namespace BelneVel.Update.ClientUtils.RolloutManagement
{
    public interface IRolloutPersistence
    {
        IEnumerable<string> GetNames();

        RolloutData Load(string name);

        RolloutData Load(string name, Options options);

        void Save(IRollout rollout);

        void Delete(IRollout rollout);

        void Delete(string name);

        void Save(IRollout rollout, Options options);
    }
}
