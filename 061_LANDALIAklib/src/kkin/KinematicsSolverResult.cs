/*
 * SUCCESS is zero, and each failure kind is a distinct negative value from -1 to -5.
 */
namespace LANDALIA.klib.kkin {

public enum KinematicsSolverResult {
  SUCCESS = 0,
  ERROR = -1,
  NOT_REACHABLE = -2,
  SINGULARITY = -3,
  UNDEFINED_ERROR = -4,
  OUT_OF_JOINT_LIMITS = -5
}

}
