/*
 * Declares an empty public class whose parameterless constructor does nothing.
 */
namespace LANDALIA.klib.kdisplay {
public class kdisplay {
  public kdisplay() {
  }
}

}
