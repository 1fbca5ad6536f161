/*
 * Numbers the planner algorithms explicitly from 0 to 45, with Undefined at -1. Several later
 * members are aliases that share a value with an earlier one; for example, Simple and
 * PLANNER_SIMPLIFIER both equal SIMPLIFIER, 43. Converting 43 back to a name may therefore give
 * any of them.
 */
namespace LANDALIA.klib.kplan {

public enum PlannerType {
  CForest = 0,
  BiEST = 1,
  EST = 2,
  ProjEST = 3,
  FMT = 4,
  BFMT = 5,
  BITStar = 6,
  ABITStar = 7,
  AITStar = 8,
  KPIECE = 9,
  BKPIECE = 10,
  LBKPIECE = 11,
  PDST = 12,
  PRM = 13,
  LazyPRM = 14,
  PRMStar = 15,
  LazyPRMStar = 16,
  SPARS = 17,
  SPARStwo = 18,
  QRRT = 19,
  QRRTStar = 20,
  QMP = 21,
  QMPStar = 22,
  RLRT = 23,
  BiRLRT = 24,
  RRTStar = 25,
  LBTRRT = 26,
  TRRT = 27,
  RRT = 28,
  pRRT = 29,
  SORRTstar = 30,
  STRRTstar = 31,
  RRTConnect = 32,
  BITRRT = 33,
  InformedRRTstar = 34,
  LazyRRT = 35,
  LazyLBTRRT = 36,
  RRTSharp = 37,
  RRTXstatic = 38,
  SBL = 39,
  pSBL = 40,
  SST = 41,
  STRIDE = 42,
  SIMPLIFIER = 43
  // Names of the kLib modules (209).
  ,GDRRT = 44,
  ConstrainedRRTConnect = 45,
  Undefined = -1,
  /// <summary>
  /// Aliases from here on add no new values; BKPIECE1 is 10, the same as BKPIECE.
  /// </summary>
  BKPIECE1 = BKPIECE,
  LBKPIECE1 = LBKPIECE,
  KPIECE1 = KPIECE,
  BiTRRT = BITRRT,
  Lazy_RRT = LazyRRT,
  PLANNER_RRTConnect = RRTConnect,
  PLANNER_SIMPLIFIER = SIMPLIFIER,
  Simple = SIMPLIFIER
}

}
