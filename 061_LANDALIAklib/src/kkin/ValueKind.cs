/*
 * Numbers seven value kinds from Null at 0 to Matrix at 6; Value.getKind casts native integers
 * into this type.
 */
namespace LANDALIA.klib.kkin {

public enum ValueKind {
  Null = 0,
  String = 1,
  Double = 2,
  Integer = 3,
  Bool = 4,
  Vector = 5,
  Matrix = 6
}

}
