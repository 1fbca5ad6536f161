/*
 * Builds a snapshot of a selection manager's selected routines, statements and position frames,
 * widening frames to the statements they cover. Update clears and refills all three lists from the
 * manager. Routines and statements are copied as returned. A reference schema frame is kept as a
 * frame, a non-reference one is replaced by its single Statement, and any other frame is kept
 * together with its Statements.
 */
using System.Collections.Generic;
using TelveVo.Create3D;


namespace LanviTix.Programming.Editor.Ui.Controls
{


  internal class TreeSelectionManagerSelection
  {


    private readonly List<IRoutine> selectedRoutines;

    private readonly List<IStatement> selectedStatements;

    private readonly List<IPositionFrame> selectedPositionFrames;

    public TreeSelectionManagerSelection()
    {
      this.selectedRoutines = new List<IRoutine>( 3 );
      this.selectedStatements = new List<IStatement>( 8 );
      this.selectedPositionFrames = new List<IPositionFrame>( 8 );
    }

    /// <summary>
    /// The live lists are exposed as ICollection, so callers can change them; the next Update
    /// discards such changes.
    /// </summary>
    public ICollection<IRoutine> SelectedRoutines => this.selectedRoutines;

    public ICollection<IStatement> SelectedStatements => this.selectedStatements;

    public ICollection<IPositionFrame> SelectedPositionFrames => this.selectedPositionFrames;

    public void Update(ISelectionManager selectionManager)
    {
      this.Clear();

      this.selectedRoutines.AddRange( selectionManager.GetSelection<IRoutine>() );
      // These are added as returned without a duplicate check; only statements added later through
      // frames are checked with Contains.
      this.selectedStatements.AddRange( selectionManager.GetSelection<IStatement>() );

      foreach (var frame in selectionManager.GetSelection<IPositionFrame>())
      {
        var schemaFrame = frame as ISchemaPositionFrame;
        if (schemaFrame != null)
        {
          // A non-reference schema frame is never listed as a frame, and if its Statement is
          // already selected it adds nothing at all.
          if (schemaFrame.IsReference)
          {
            this.selectedPositionFrames.Add(schemaFrame);
          }
          else if (!this.selectedStatements.Contains(schemaFrame.Statement))
          {
            // selects Statement automatically
            this.selectedStatements.Add(schemaFrame.Statement);
          }
        }
        else
        {
          this.selectedPositionFrames.Add(frame);

          // A plain frame whose statements S1 and S2 include an already-selected S1 adds only S2.
          foreach (var statement in frame.Statements)
          {
            if (!this.selectedStatements.Contains(statement))
            {
              // selects Statements automatically
              this.selectedStatements.Add(statement);
            }
          }
        }
      }
    }

    public void Clear()
    {
      this.selectedRoutines.Clear();
      this.selectedPositionFrames.Clear();
      this.selectedStatements.Clear();
    }
  }
}
