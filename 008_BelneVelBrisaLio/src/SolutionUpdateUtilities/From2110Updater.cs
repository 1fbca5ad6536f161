namespace BelneVel.BrisaLio.SolutionUpdateUtilities
{
  using BelneVel.AtomsServices.Interfaces;

  public class From2110Updater : From2011Updater
  {
    public override UpdateResult UpdateSolution()
    {
      UpdateResult result = base.UpdateSolution();

      if (result != UpdateResult.Successful)
      {
        return result;
      }

      From2111to22Updater updater = new From2111to22Updater();
      updater.Initialize(OriginalStore, HelperStore, new System.Version("2.1.1.1"), SolutionFileName);
      result = updater.UpdateSolution();

      return result;
    }
  }
}
