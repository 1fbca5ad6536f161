using LanviTix.ProgrammingCore.Programs.Observer;
using TelveVo.Create3D;
using Xunit;

namespace AddOns3D.Tests
{
    /// <summary>
    /// 080's observer of one host program: a routine added to the program is observed by the time
    /// the observer reports it.
    /// </summary>
    public class ProgramObserverTests
    {
        [Fact]
        public void ARoutineAddedHandlerFindsTheStatementsObserverOfTheNewRoutine()
        {
            var program = new HostProgram("JOB");
            StatementsObserver found = null;
            using (var observer = new ProgramObserver(program))
            {
                observer.RoutineAdded += (sender, e) => found = observer.GetStatementsObserver(e.Routine);

                IRoutine routine = program.AddRoutine("SUB");

                Assert.Same(routine, found?.Scope);
            }
        }
    }
}
