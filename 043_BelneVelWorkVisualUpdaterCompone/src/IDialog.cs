/*
 * Declares the one call a dialog host must support: closing it.
 */
namespace BelneVel.WorkVisualUpdaterComponent
{
   internal interface IDialog
   {
      void Close();
   }
}
