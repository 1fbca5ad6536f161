/*
 * Names two comparison modes, DISTANCE and SAFETY_DISTANCE, with implicit values 0 and 1.
 */
namespace LANDALIA.klib.kdist {

public enum CompareMethod {
  DISTANCE,
  SAFETY_DISTANCE
}

}
