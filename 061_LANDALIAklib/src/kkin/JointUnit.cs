namespace LANDALIA.klib.kkin {

/// <summary>
/// unknown is -1 and the real units start at 0. The numbers cross to native code, so keep them
/// fixed.
/// </summary>
public enum JointUnit {
  unknown = -1,
  rad = 0,
  mm = 1,
  deg = 2
  // Names of the kLib modules (209): rotational joints are in radians, translational ones in millimetres.
  ,eRotational = rad,
  ANGLE_1 = rad,
  LENGTH_1 = mm,
  DEGREE = deg
}

}
