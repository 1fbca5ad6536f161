/*
 * Callback that maps a vendor id and product code to a device family name.
 */
namespace BelneVel.AtomsServices.Algorithms.Topology;

public delegate string ResolveDeviceFamilyEventHandler(int vendorId, int productCode);
