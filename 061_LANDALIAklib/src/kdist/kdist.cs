/*
 * Declares an empty kdist class whose constructor does nothing.
 */
namespace LANDALIA.klib.kdist {

public class kdist {
    public kdist () {
    }
}

}
