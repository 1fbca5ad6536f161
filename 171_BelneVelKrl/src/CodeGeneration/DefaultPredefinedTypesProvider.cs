/*
 * Builds the predefined enums and structs module by decoding an embedded resource as ASCII text
 * and parsing it in a fresh KrlModel that has its own MessageHandler.
 */
using System.Text;
using BelneVel.Krl.Messenger;
using BelneVel.Krl.Parsing;
using BelneVel.Krl.Properties;

namespace BelneVel.Krl.CodeGeneration
{
    public class DefaultPredefinedTypesProvider : IPredefinedTypesProvider
    {
        public Module GetPredefinedTypes()
        {
            string krlSource = new ASCIIEncoding().GetString( Resources.PredefinedEnumsAndStructs );

            KrlModel model = new KrlModel( new MessageHandler() );

            // The part name given here must match the name passed to GetModule below, or the
            // module would not be found.
            model.AddModulePart( krlSource, "PredefinedEnumsAndStructs.dat" );

            return model.GetModule( "PredefinedEnumsAndStructs.dat" );
        }
    }
}
