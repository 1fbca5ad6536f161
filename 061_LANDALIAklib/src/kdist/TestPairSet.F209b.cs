using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace LANDALIA.klib.kdist {

public partial class TestPairSet {
  /// <summary>The pairs of the set as a new list (the collision list optimisation takes them as a list).</summary>
  public static explicit operator TestPairRefVector(TestPairSet set) {
    var vector = new TestPairRefVector();
    foreach (var pair in set) {
      vector.Add(pair);
    }
    return vector;
  }
}

}
