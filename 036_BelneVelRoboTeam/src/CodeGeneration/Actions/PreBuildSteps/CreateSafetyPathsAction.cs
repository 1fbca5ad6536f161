/*
 * Runs a breadth-first search from the local controller over safety relations, treating master and
 * slave links alike as undirected edges. The previous dictionary serves both as the visited set
 * and as the back-pointer table, with null marking the start. Every controller reached for the
 * first time adds one SafetyPath from the local controller to it, so paths appear in order of
 * distance. It reads the relations InitSafetyRelationsAction sets up, so that step has to run
 * first.
 */
using System.Collections.Generic;
using BelneVel.RoboTeam.CodeGeneration.ControllerModel;

namespace BelneVel.RoboTeam.CodeGeneration.Actions.PreBuildSteps
{
    /// <summary>
    /// Finds the shortest path along safety master/slave relations from the local controller to each other
    /// controller it is connected to.
    /// </summary>
    public class CreateSafetyPathsAction : ICodeGenerationAction
    {
        public void Execute(Controller controller)
        {
            var previous = new Dictionary<Controller, Controller> { { controller, null } };
            var queue = new Queue<Controller>();
            queue.Enqueue(controller);
            // Clearing first means a rerun does not duplicate paths.
            controller.SafetyConfiguration.SafetyPaths.Clear();
            while (queue.Count > 0)
            {
                var current = queue.Dequeue();
                foreach (var neighbour in GetNeighbours(current))
                {
                    if (previous.ContainsKey(neighbour))
                    {
                        continue;
                    }

                    previous.Add(neighbour, current);
                    queue.Enqueue(neighbour);
                    // Example: a local controller L with master M, where M has another slave S,
                    // gives the paths [L, M] and then [L, M, S].
                    controller.SafetyConfiguration.SafetyPaths.Add(new SafetyPath(GetPath(previous, neighbour)));
                }
            }
        }

        private static IEnumerable<Controller> GetNeighbours(Controller controller)
        {
            if (controller.SafetyConfiguration.Master != null)
            {
                yield return controller.SafetyConfiguration.Master;
            }

            foreach (var slave in controller.SafetyConfiguration.Slaves)
            {
                yield return slave;
            }
        }

        private static IEnumerable<Controller> GetPath(IDictionary<Controller, Controller> previous, Controller end)
        {
            var path = new List<Controller>();
            // Walks the back-pointers from the end to the start, whose entry is null, inserting at
            // the front so the path reads from the local controller outward.
            for (var node = end; node != null; node = previous[node])
            {
                path.Insert(0, node);
            }

            return path;
        }
    }
}
