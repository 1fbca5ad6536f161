/*
 * Declares an internal contract for objects that persist themselves through their own Save.
 */
namespace BelneVel.EditorsAdapter.Common.OptionPages {
   internal interface ICustomSave {
      void Save ();
   }
}
