/*
 * Names of configuration files, with implicit values counting up from 0 in declaration order.
 * Inserting or reordering members therefore changes the numeric value of every member after that
 * point.
 */
namespace BelneVel.MadaConfiguration.Interfaces
{
    public enum ConfigFiles
    {
        CfCore,
        KrcAxis,
        SimuAxis,
        SimuAxisKrc,
        MachineDat,
        NextgenDriveTech,
        EtExternDat,
        CustomDat,
        ConfigDat,
        EaWaggonDriver,
        CfCoreWaggonDriver,
        ModulesSimu,
        CabCtrl,
        SAppServices,
        RobCorDat,
        NGSharedO,
        MotionDrvIni,
        MotionDrvIniCommon,
        MdrBrakeTestIni,
        CtrlGainTabBin,
        OptionDat,
        SteuMachineDat,
        StiffTabBin,
        DampTabBin
    }
}
