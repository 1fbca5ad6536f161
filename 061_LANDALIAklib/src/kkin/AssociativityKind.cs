/*
 * Gives Left and Right the explicit values 1 and 2, so zero matches neither member.
 */
namespace LANDALIA.klib.kkin {

public enum AssociativityKind {
  Left = 1,
  Right = 2
}

}
