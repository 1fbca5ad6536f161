/*
 * Robot model contract: forward and backward kinematics between axis and Cartesian positions,
 * loading of Mada data, tool and base setup and a message list. IRobotExtended1 adds joint limits,
 * friction, load, motion limit and dynamics access, plus kinematics on axis dictionaries.
 * PositionTransformation creates one robot, checks a license and loads Mada data once in its
 * constructor. After that it sets tool and base before each Backward and Forward sequence, so
 * these settings are state shared across its calls.
 */
namespace BelneVel.KernelSystem.Mada
{
  using System.Collections;
  using System.Collections.Generic;
  using Math;

  public interface IRobot
  {
    /// <summary>
    /// The dictionary overload keys each axis value by an integer axis index instead of using the
    /// fixed A1 to A6 properties.
    /// </summary>
    ICartesianPosition Forward(Dictionary<int, double> axis);
    ICartesianPosition Forward(IAxisPosition axisPosition);

    IAxisPosition Backward(ICartesianPosition cartesianPosition);
    IAxisPosition Backward(ICartesianPosition position, IFrame toolFrame, IBaseFrame baseFrame);
    /// <summary>
    /// Also takes a reference axis position; PositionTransformation passes the Backward result of
    /// the untranslated pose here, so the new solution is sought relative to it.
    /// </summary>
    IAxisPosition Backward(ICartesianPosition position, IAxisPosition originalAxisPosition, IFrame toolFrame, IBaseFrame baseFrame);

    void LoadMada(string madaDirectory);
    /// <summary>
    /// The enum result is OK (0) on success and negative on failure; PositionTransformation treats
    /// any value other than OK as a failed load.
    /// </summary>
    ROBOT_RETURN_TYPE LoadMada(string madaDirectory, string configDir, string motorDir);
    ROBOT_RETURN_TYPE LoadMada(string madaDirectory, string configDir, string robotInfoDir, string motorDir);
    void CheckLicense(string licensePath);
    void SetTool(IFrame toolFrame);
    void SetBase(IFrame baseFrame);

    /// <summary>
    /// Returned as an untyped ArrayList; PositionTransformation reads only the last entry and uses
    /// it only if that entry is an IKrcMessage.
    /// </summary>
    ArrayList GetAllMessages();

  }

  /// <summary>
  /// Several void getters below take arrays or Load objects from the caller instead of returning
  /// values, and several setters take an int array errorNr next to their ROBOT_RETURN_TYPE result.
  /// </summary>
  public interface IRobotExtended1 : IRobot {
		
    ROBOT_RETURN_TYPE ClearAllMessages();
    double GetJointLimitMin(int axIdx);
    double GetJointLimitMax(int axIdx);
    void GetStaticFriction(double[] rh);
    void GetStaticFriction(double[] qd, double[] rh);
    void GetViscoseFriction(double[] rv);
    void GetLoadDataA1(Load loadA1);
    void GetLoadDataA2(Load loadA2);
    void GetLoadDataA3(Load loadA3);
    void GetAko(double[] ako);
    void GetCBSModel(double[] r,double[] l,double[] A, double[] V0, double[] P0, double[] P1, double[] SIGN, double[] K0, double[] kappa, double[] C, double[] F1);
    double GetInterpolationCycle();
    int GetActiveAxis();
    ToolDirection GetToolDirection();
    int GetIpoMode();
		
    // Motion data
    ROBOT_RETURN_TYPE GetMaxVelCP(double[] pVel);
    ROBOT_RETURN_TYPE GetMaxVelOri1(double[] pVel);
    ROBOT_RETURN_TYPE GetMaxVelOri2(double[] pVel);
    ROBOT_RETURN_TYPE GetMaxAccCP(double[] pAcc);
    ROBOT_RETURN_TYPE GetMaxAccOri1(double[] pAcc);
    ROBOT_RETURN_TYPE GetMaxAccOri2(double[] pAcc);
    ROBOT_RETURN_TYPE GetMaxJerkCP(double[] pJerk);
    ROBOT_RETURN_TYPE GetMaxJerkOri(double[] pJerk);
    ROBOT_RETURN_TYPE GetMaxMotVelPostRatMotAx(int axIdx, double[] maxVel);
    ROBOT_RETURN_TYPE GetVelActMa(double[] pVelActMa);
    ROBOT_RETURN_TYPE GetMaxMotAccPostRatMotAx(int axIdx, double[] maxAcc);
    ROBOT_RETURN_TYPE GetAccActMa(double[] pAccActMa);
    ROBOT_RETURN_TYPE GetMaxAxisJerk(int axIdx, double[] maxJerk);
    ROBOT_RETURN_TYPE GetMaxGearJerk(int axIdx, double[] maxJerk);
    ROBOT_RETURN_TYPE GetRoreFactor(int axIdx, double[] factor);
    ROBOT_RETURN_TYPE GetMaxApproxDis(int axIdx, double[] maxDis);
    ROBOT_RETURN_TYPE GetRedAccDyn(double[] factor);
    int GetExAxNum();
    double GetDefFltPtp();
    IFrame GetTIroRo();
    IFrame GetTFlWp();
    IFrame GetTRoWo();
    int GetAdapAcc();
    int GetAsyncExAxDecouple();
    int GetAsyncAxis();
    void SetDenavitHartenbergParameters(double[] a, double[] alpha, double[] d, double[] theta, double[] elDH);
    double GetL56();
    ROBOT_RETURN_TYPE SetL56(double l56, int[] errorNr);
    ROBOT_RETURN_TYPE SetLoadDataHand(Load loadHand, int[] errorNr);

    // Kin functions
    ICartesianPosition ForwardHA(Dictionary<int, double> axis);
    /// <summary>
    /// Unlike Backward, this works on axis dictionaries and takes an axis input next to the
    /// Cartesian target.
    /// </summary>
    Dictionary<int, double> BackwardHA(ICartesianPosition cartInput, Dictionary<int, double> axisInput);
    Dictionary<int, double> ShortestPath(Dictionary<int, double> currAxisPos, Dictionary<int, double> lastAxisPos);
    ROBOT_RETURN_TYPE CheckAxisLimits(Dictionary<int, double> axisPos);
    Dictionary<int, double> TransferMotorToJointAngles(Dictionary<int, double> motorPos);
    Dictionary<int, double> TransferJointToMotorAngles(Dictionary<int, double> axisPos);
    ROBOT_RETURN_TYPE SingulDist(IVector3 singDist, Dictionary<int, double> axisPos);

    // Dynamics
    void CalcDirectDynamics(double[] q, double[] qd, double[] massMatrix, int calcMode, double[] coriolis, double[] gravitiy);
    ROBOT_RETURN_TYPE SetStaticFriction(double[] rh, int[] errorNr);
    ROBOT_RETURN_TYPE SetViscoseFriction(double[] rv, int[] errorNr);
    ROBOT_RETURN_TYPE SetMotorInertia(double[] JA, int[] errorNr);
    ROBOT_RETURN_TYPE SetEfficiencyFactor(double[] rz, int[] errorNr);
    void printDynamicModel();


    // Dynamics modeler functions
    void JoinBodies(double[] body1m, double[] body1cm, double[] body1I, double[] body2m, double[] body2cm, double[] body2I, double[] body3m, double[] body3cm, double[] body3I);
    void GetLoadDataLink(int linkIdx, double[] mass, double[] centerOfMass, double[] inertia);
    void SetRigidBodyLoadDataLink(int linkIdx, Load load);
    void GetRigidBodyLoadDataLink(int linkIdx, Load load);
    void SetDefaultLoadDataLink(int linkIdx, Load load);
    void GetDefaultLoadDataLink(int linkIdx, Load load);
  }
}
