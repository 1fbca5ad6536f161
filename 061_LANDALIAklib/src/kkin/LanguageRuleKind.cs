/*
 * Numbers Unary, Binary and Ternary explicitly as 1, 2 and 3, leaving zero unnamed.
 */
namespace LANDALIA.klib.kkin {

public enum LanguageRuleKind {
  Unary = 1,
  Binary = 2,
  Ternary = 3
}

}
