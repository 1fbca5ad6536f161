/*
 * Numbers planner outcomes implicitly from UNKNOWN at 0; TYPE_COUNT is 9, and three members follow
 * it.
 */
namespace LANDALIA.klib.kplan {

public enum PlannerStatus {
  UNKNOWN,
  INVALID_START,
  INVALID_GOAL,
  UNRECOGNIZED_GOAL_TYPE,
  TIMEOUT,
  APPROXIMATE_SOLUTION,
  EXACT_SOLUTION,
  CRASH,
  ABORT,
  TYPE_COUNT,
  DIRECT_SOLUTION,
  INTERMEDIATE_SOLUTION,
  CANCELED_BY_USER
}

}
