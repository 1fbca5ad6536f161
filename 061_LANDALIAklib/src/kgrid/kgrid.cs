/*
 * Declares an empty public class kgrid with no members.
 */
namespace LANDALIA.klib.kgrid {
public class kgrid {
}
}
