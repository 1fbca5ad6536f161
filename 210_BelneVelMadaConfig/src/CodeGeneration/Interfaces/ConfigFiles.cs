/*
 * Numbers each configuration file kind; NextgenSimuAxes and KrcSimuAxes are aliases with the same
 * values as SimuAxis (2) and SimuAxisKrc (3).
 */
namespace BelneVel.MadaConfig.CodeGeneration.Interfaces
{
    public enum ConfigFiles
    {
        CfCore = 0,
        KrcAxis = 1,
        SimuAxis = 2,
        SimuAxisKrc = 3,
        MachineDat = 4,
        NextgenDriveTech = 5,
        EtExternDat = 6,
        CustomDat = 7,
        ConfigDat = 8,
        EaWaggonDriver = 9,
        CfCoreWaggonDriver = 10,
        ModulesSimu = 11,
        CabCtrl = 12,
        NextgenSimuAxes = SimuAxis,
        KrcSimuAxes = SimuAxisKrc,
    }
}
