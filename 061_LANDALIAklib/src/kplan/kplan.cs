/*
 * Static helpers that forward configuration range checks and planner-type support queries to
 * native code, throwing any pending native exception after each call.
 */
namespace LANDALIA.klib.kplan {
public class kplan {

  public static bool isConfigInRange(Config cfg, Config lower, Config upper) {
    bool ret = kplanPINVOKE.isConfigInRange(Config.getCPtr(cfg), Config.getCPtr(lower), Config.getCPtr(upper));
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static bool IsPlannerTypeSupported(PlannerType plannerType) {
    // The enum is passed as its integer value.
    bool ret = kplanPINVOKE.IsPlannerTypeSupported((int)plannerType);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
