using BelneVel.Krl;
using BelneVel.Krl.CodeGeneration;
using BelneVel.Krl.Interfaces;
using BelneVel.Krl.Messenger;
using BelneVel.Krl.Parsing;
using BelneVel.MadaConfiguration.FileGenerators.MachineDat;
using BelneVel.MadaConfiguration.Interfaces;
using System;
using System.IO;
using System.Linq;

namespace BelneVel.MadaConfiguration.Atomizers
{
    /// <summary>Creates a machine.dat from the external kinematic machine.</summary>
    public class ExKinMachineDatCreator : DefaultMachineDatCreator
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExKinMachineDatCreator"/> class.
        /// </summary>
        /// <param name="content">The content of an exKin machine.dat.</param>
        public ExKinMachineDatCreator(string content)
        {
            this.content = content;
        }

        /// <summary>Creates the default </summary>
        /// <param name="datModel">The DAT model.</param>
        /// <param name="krlModel">The KRL model.</param>
        public override void CreateDefaultDat(IDatModel datModel, IKrlDatModel krlModel)
        {
            // The base creates the default module first; only declarations that already exist in
            // it are overwritten below.
            base.CreateDefaultDat(datModel, krlModel);

            this.krlDatModel = (KrlModuleModelWrapper)krlModel;
            this.krlDatModule = this.krlDatModel.ContainedKrlModule;
            this.krlDatModule.Name = "$MACHINE";

            // Copy all variables from exKin machine.dat
            DeclarationList declarations = GetDeclarations();
            // An empty exKin file is treated as an error rather than leaving the defaults
            // unchanged.
            if (declarations.Count == 0)
            {
                throw new Exception("No declarations found in external kinematic machine.dat.");
            }
            // Names are truncated before copying so the generated module stays within the string
            // limit.
            FixDeclarationNames(declarations.Items);
            foreach (Declaration declaration in declarations.Items)
            {
                IConstantHolding declConstant = declaration as IConstantHolding;
                if (declConstant != null)
                {
                    // Only constant-holding declarations are copied; anything else in the exKin
                    // file is dropped.
                    SetDeclaration(declConstant);
                }
            }

            string machineDat = this.krlDatModule.ToKrlDat(this.krlDatModel.ControllerVersion);
            // The model is given a fixed temp path and then re-initialised from the generated
            // text, so later reads see the merged content.
            this.krlDatModel.Path = Path.Combine(Path.GetTempPath(), "$machine.dat");
            this.krlDatModel.InitByString(machineDat);
        }

        /// <summary>Gets all declarations contained in the exKin machine.dat.</summary>
        /// <returns>A list of all <see cref="KrlModuleModelWrapper" /> declarations.</returns>
        private DeclarationList GetDeclarations()
        {
            // Save exKin machine.dat to temp file to be able to parse its content to krl.
            string fileName = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".dat");
            using (FileStream fs = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite, FileShare.Read))
            using (StreamWriter sw = new StreamWriter(fs))
            {
                // The raw content is only variable declarations, so it is wrapped in a
                // DEFDAT/ENDDAT frame for the parser to accept it as a module.
                sw.WriteLine("DEFDAT Module");
                sw.WriteLine(this.content);
                sw.Write("ENDDAT");
            }

            MessageHandler mh = new MessageHandler();
            KrlModel km = new KrlModel(mh);
            km.AddModulePart(fileName);

            //Some external counterparts violate the krl language. 
            // Currently known: an external machine.dat where "ET01_NAME[]={'T_ROT_COGSTR_TURN_ES30'} is one char longer then allowed.
            // In this case try to parse without path.
            if (mh.HasErrors)
            {
                km = new KrlModel(new MessageHandler());
                // On a parse error the content is parsed a second time through the overload that
                // takes the text directly, under the same file name so GetModule below still finds
                // it.
                km.AddModulePart(this.content, fileName);
            }

            DeclarationList dl = km.GetModule(fileName).DeclarationList;
            // The temp file is removed only after the declarations have been read; an exception
            // before this line leaves it behind.
            File.Delete(fileName);

            return dl;
        }

        /// <summary>Fixes the declaration names exceeding the krl string limit.</summary>
        /// <param name="declarations">The declarations.</param>
        private static void FixDeclarationNames(
                                                System.Collections.Generic.IEnumerable<Declaration> declarations)
        {
            foreach (DeclArrayPreset preset in declarations.OfType<DeclArrayPreset>())
            {
                string identifierName = preset.IdReference.Name;
                if (!string.IsNullOrEmpty(identifierName) &&
                    identifierName.StartsWith("$ET", StringComparison.OrdinalIgnoreCase) &&
                    identifierName.EndsWith("_NAME", StringComparison.OrdinalIgnoreCase))
                {
                    ConstantString cs = preset.Constant as ConstantString;
                    // A $ET..._NAME string of 25 characters is cut to its first 20; shorter
                    // strings and nulls are left as they are.
                    if (null != cs && null != cs.Value && (cs.Value.Length > 20))
                    {
                        cs.Value = cs.Value.Substring(0, 20);
                    }
                }
            }
        }

        /// <summary>Sets the specified machine dat declaration.</summary>
        /// <param name="arrayDeclaration">The array declaration.</param>
        private void SetDeclaration(IConstantHolding arrayDeclaration)
        {
            IConstantHolding machineDatDeclaration
                = this.krlDatModule.DeclarationList.Items.OfType<IConstantHolding>()
                    .FirstOrDefault((d) => (d.Identifier == arrayDeclaration.Identifier));

            if (null == machineDatDeclaration)
            {
                return;
            }

            // The constant object is assigned, not cloned, so both declarations refer to the same
            // constant afterwards.
            machineDatDeclaration.Constant = arrayDeclaration.Constant;
        }

        /// <summary> The exKin machine.dat DatModel content </summary>
        private readonly string content;

        /// <summary>
        /// KRL machine.dat model
        /// </summary>
        private KrlModuleModelWrapper krlDatModel;

        /// <summary>
        /// KRL machine.dat module
        /// </summary>
        private Module krlDatModule;
    }
}
