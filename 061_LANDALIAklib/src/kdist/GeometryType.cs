/*
 * Lists Box, Triangle, Sphere and NodeCount with implicit values 0 through 3.
 */
namespace LANDALIA.klib.kdist {

public enum GeometryType {
  Box,
  Triangle,
  Sphere,
  NodeCount
}

}
