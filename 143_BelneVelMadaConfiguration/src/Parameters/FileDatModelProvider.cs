/*
 * Supplies a machine data model for the "$machine.dat" file, read through the injected file
 * loader. GetModel builds one model on the first supported request and keeps it in a single field.
 * Whichever of the two interface types is asked for first therefore decides how that shared
 * instance is built. Any other type argument throws NotSupportedException.
 */
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Parsing;

namespace BelneVel.MadaConfiguration.Parameters
{

    public class FileDatModelProvider : IDatModelProvider
    {
        readonly IMadaFileLoader madaFileLoader;
        readonly IMadaServices madaServices;
        /// <summary>
        /// This field is shared by both branches of GetModel and stays null until the first
        /// supported request.
        /// </summary>
        IMachineDatModel machineDatModel;

        public FileDatModelProvider(IMadaFileLoader madaFileLoader,  IMadaServices madaServices)
        {
            this.madaFileLoader = madaFileLoader;
            this.madaServices = madaServices;
        }

        public T GetModel<T> () where T : IDatModel
        {
            if(typeof(T) == typeof(IMachineDatModel))
            {
                if(machineDatModel == null)
                {
                    var fileForAtoms = madaFileLoader.GetFile<KrlMadaFile>("$machine.dat");
                    machineDatModel = new MachineDatModel(fileForAtoms.Data, madaServices, null, null);
                }

                return (T)machineDatModel;
            }
            else if (typeof(T) == typeof(IMachineDatParts))
            {
                if(machineDatModel == null)
                {
                    // Here the file goes unparsed to the creator as raw text, and the module model
                    // starts from a fresh wrapper rather than from parsed file data.
                    var fileForExKin = madaFileLoader.GetFile<UntouchedMadaFile>("$machine.dat");
                    var fileForKrl = new Krl.CodeGeneration.KrlModuleModelWrapper(true);
                    machineDatModel = new MachineDatModel(fileForKrl, madaServices, null, new Atomizers.ExKinMachineDatCreator(fileForExKin.StringContent));
                    machineDatModel.InitDefaultMachineDat();
                }

                return (T)machineDatModel;
            }

            else
            {
                throw new System.NotSupportedException();
            }
        }

    }
}
