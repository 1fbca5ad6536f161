/*
 * Parses a KRL module and its data list in memory, turns them into the host's statement tree with
 * the transformers MEF composes from two assemblies, and writes the main routine back to KRL for
 * comparison with the input. Each test follows the same order: parse the .dat before the .src on
 * one model, wrap the host program in a faked managed program, run a transformer session, dispose
 * it, then write back through a routine transformer with session variables and program data. The
 * shared constants, Compose and ManagedProgram are the fixtures every test builds on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Reflection;
using BelneVel.Krl2;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ErrorHandling;
using BelneVel.Krl2.Io;
using IKrlFile = BelneVel.Krl2.Io.IKrlFile;
using LanviTix.Programming.Statements;
using LanviTix.ProgrammingCore.Programs;
using LanviTix.ProgrammingCore.Transformation;
using LanviTix.ProgrammingCore.Transformation.KrlToModel;
using LanviTix.ProgrammingCore.Transformation.ModelToKrl;
using TelveVo.Create3D;
using Xunit;

namespace AddOns3D.Tests
{
    /// <summary>
    /// 080's transformation framework with 094's statement transformers, composed with MEF as the host composes
    /// the add-ons: a module with PTP, LIN, a LOOP and an OUT becomes the host's statement tree of a program and
    /// is written back to KRL with the same motions and logic.
    /// </summary>
    public class KrlStatementRoundTripTests
    {
        /// <summary>
        /// The source used by most tests: a PTP, then a LOOP holding a LIN and an output. The round
        /// trip compares its result against this same text after Normalize, so any edit here also
        /// changes the expected output.
        /// </summary>
        private const string Src =
            "DEF JOB()\r\n" +
            "PTP {A1 0,A2 -90,A3 90,A4 0,A5 0,A6 0}\r\n" +
            "LOOP\r\n" +
            "LIN {X 500,Y 0,Z 800,A 0,B 90,C 0} C_DIS\r\n" +
            "$OUT[3]=TRUE\r\n" +
            "ENDLOOP\r\n" +
            "END\r\n";

        /// <summary>
        /// The data list is parsed before the source in every test; its COUNT declaration is the
        /// line the data store test expects at index 1.
        /// </summary>
        private const string Dat =
            "DEFDAT JOB\r\n" +
            "DECL INT COUNT=0\r\n" +
            "ENDDAT\r\n";

        /// <summary>
        /// Each call builds a new container over a new catalog, and callers dispose it with a using
        /// block.
        /// </summary>
        private static CompositionContainer Compose()
        {
            // Only the parts Mono can read (the assemblies' WPF views are left out, see HostCompositionTests).
            var catalog = new AggregateCatalog(
                HostCompositionTests.LoadableParts(typeof(IKrlModuleTransformer).Assembly),
                HostCompositionTests.LoadableParts(typeof(MotionStatement).Assembly));
            return new CompositionContainer(catalog);
        }

        /// <summary>
        /// The fakes answer only the members listed by their accessor names (a getter as
        /// "get_Name"). The manager's root lists no programs and no folders, so the session has no
        /// other programs' data to parse.
        /// </summary>
        private static IManagedProgram ManagedProgram(IProgram program, IKrlModule module, IKrlFile src, IKrlFile dat)
        {
            IManagedProgram managed = null;
            var root = HostFake<IManagedDirectory>.Create(new Dictionary<string, Func<object[], object>>
            {
                // The session parses the listed programs' data up front (073's KrlType, see below): none listed.
                ["get_Programs"] = _ => new IManagedProgram[0],
                ["get_Directories"] = _ => new IManagedDirectory[0],
            });
            var manager = HostFake<IProgramManager>.Create(new Dictionary<string, Func<object[], object>>
            {
                ["get_Root"] = _ => root,
            });
            // Name and path follow the host program: for "JOB" the full path is R1\Program\JOB,
            // the folder and file the tests create in the memory file system.
            managed = HostFake<IManagedProgram>.Create(new Dictionary<string, Func<object[], object>>
            {
                ["get_Manager"] = _ => manager,
                ["get_Name"] = _ => program.Name,
                ["get_FullPath"] = _ => @"R1\Program\" + program.Name,
                ["get_OriginalProgram"] = _ => program,
                ["get_ProgramType"] = _ => ProgramType.NormalProgram,
                ["get_KrlSourceFile"] = _ => src,
                ["get_KrlDatFile"] = _ => dat,
                ["get_IsHidden"] = _ => false,
                // The statement tree is what is written back (the program side is the newer one).
                ["get_SynchronizationState"] = _ => SynchronizationState.ProgramIsNewer,
                ["GetKrlModule"] = _ => module,
            });
            return managed;
        }

        [Fact]
        public void KrlToStatementsAndBackKeepsMotionsLoopAndOutput()
        {
            // The folder R1/Program and the file names match the managed program's FullPath, so
            // the parsed module and the fake describe the same program.
            var files = new MemoryKrlFileSystem();
            IKrlDirectory folder = files.Root.CreateDirectory("R1").CreateDirectory("Program");
            IKrlFile src = folder.CreateFile("JOB.src");
            IKrlFile dat = folder.CreateFile("JOB.dat");
            // A parse error throws here, so a source the parser rejects fails the test at this
            // step and not in the transformation.
            var model = new KrlModel(new ThrowOnErrorStrategy());
            // The data list goes into the model first; the source is parsed into the same model
            // and its module is what gets transformed.
            model.Parse(dat.GetModelManagerPath(), Dat);
            IKrlModule module = model.Parse(src.GetModelManagerPath(), Src);

            var program = new HostProgram("JOB");
            IManagedProgram managed = ManagedProgram(program, module, src, dat);

            using (CompositionContainer container = Compose())
            {
                var toModel = container.GetExportedValue<IKrlModuleTransformer>();
                using (IKrlModuleTransformerSession session = toModel.CreateKrlModuleTransformerSession())
                {
                    // TransformMode.All builds the statement tree; the session is disposed before
                    // the tree is read or written back.
                    session.Transform(module, managed, TransformMode.All);
                }

                // The statement tree of the host: PTP, then a LOOP holding the LIN and the OUT.
                IList<IStatement> main = program.MainRoutine.Statements;
                // Only two top-level statements: the LIN and the output must land inside the loop,
                // not after it.
                Assert.Equal(2, main.Count);
                var ptp = Assert.IsType<MotionStatement>(main[0]);
                Assert.Equal("PTP", ptp.MotionIdentifier);
                var loop = Assert.IsType<LoopStatement>(main[1]);
                var lin = Assert.IsType<MotionStatement>(loop.Statements[0]);
                Assert.Equal("LIN", lin.MotionIdentifier);
                var output = Assert.IsType<SetOutputStatement>(loop.Statements[1]);
                // The index comes from $OUT[3] and the expression keeps the literal text TRUE.
                Assert.Equal(3, output.OutputIndex);
                Assert.Equal("TRUE", output.Expression);

                // Back to KRL: the program transformer's routine step (ProgramTransformerSession writes each routine
                // so). The session's .dat step reads the module variables through 073's KrlType, whose type scan
                // meets a WPF field under Mono (see README), so the source is written here without it.
                var transformers = container.GetExportedValues<ILanviTixStatementToKrlTransformer>();
                var code = new CodeBuilder();
                // The session variables span the one managed program, and ProgramData is disposed
                // inside their scope, before they are.
                using (var variables = new SessionVariables(new[] { managed }))
                {
                    var data = new ProgramData(managed, variables);
                    // Only the main routine is written, through the test's own context, which says
                    // it is the main routine.
                    new RoutineToKrlTransformer(transformers, data, code).Transform(new MainRoutineContext(program.MainRoutine, code));
                    data.Dispose();
                }

                // Both sides go through Normalize, so case, indentation and blank lines don't
                // matter, but every token and the line order must match.
                Assert.Equal(Normalize(Src), Normalize(code.ToString()));
            }
        }

        [Fact]
        public void InterruptsAndExitKeepTheirCommentsThroughTheRoundTrip()
        {
            // Each INTERRUPT line and the EXIT carry a trailing ";" comment; Normalize keeps
            // comments as part of the line, so losing one fails the comparison.
            const string src =
                "DEF JOB()\r\n" +
                "INTERRUPT DECL 3 WHEN $IN[1] DO JOB() ;stop at the sensor\r\n" +
                "INTERRUPT ON 3 ;watch the sensor\r\n" +
                "LOOP\r\n" +
                "EXIT ;leave at once\r\n" +
                "ENDLOOP\r\n" +
                "END\r\n";
            var files = new MemoryKrlFileSystem();
            IKrlDirectory folder = files.Root.CreateDirectory("R1").CreateDirectory("Program");
            IKrlFile srcFile = folder.CreateFile("JOB.src");
            IKrlFile dat = folder.CreateFile("JOB.dat");
            var model = new KrlModel(new ThrowOnErrorStrategy());
            model.Parse(dat.GetModelManagerPath(), Dat);
            IKrlModule module = model.Parse(srcFile.GetModelManagerPath(), src);
            var program = new HostProgram("JOB");
            IManagedProgram managed = ManagedProgram(program, module, srcFile, dat);

            using (CompositionContainer container = Compose())
            {
                using (IKrlModuleTransformerSession session = container.GetExportedValue<IKrlModuleTransformer>().CreateKrlModuleTransformerSession())
                {
                    session.Transform(module, managed, TransformMode.All);
                }

                var code = new CodeBuilder();
                using (var variables = new SessionVariables(new[] { managed }))
                {
                    var data = new ProgramData(managed, variables);
                    new RoutineToKrlTransformer(container.GetExportedValues<ILanviTixStatementToKrlTransformer>(), data, code).Transform(new MainRoutineContext(program.MainRoutine, code));
                    data.Dispose();
                }

                // The first two statements must be the interrupt declaration and the INTERRUPT ON;
                // both are checked after the write back ran over them.
                Assert.IsType<InterruptDeclarationStatement>(program.MainRoutine.Statements[0]);
                Assert.IsType<InterruptStatement>(program.MainRoutine.Statements[1]);
                Assert.Equal(Normalize(src), Normalize(code.ToString()));
            }
        }

        [Fact]
        public void DataOnlyTransformKeepsTheStatements()
        {
            var files = new MemoryKrlFileSystem();
            IKrlDirectory folder = files.Root.CreateDirectory("R1").CreateDirectory("Program");
            IKrlFile src = folder.CreateFile("JOB.src");
            IKrlFile dat = folder.CreateFile("JOB.dat");
            var model = new KrlModel(new ThrowOnErrorStrategy());
            model.Parse(dat.GetModelManagerPath(), Dat);
            IKrlModule module = model.Parse(src.GetModelManagerPath(), Src);

            var program = new HostProgram("JOB");
            IManagedProgram managed = ManagedProgram(program, module, src, dat);

            using (CompositionContainer container = Compose())
            {
                var toModel = container.GetExportedValue<IKrlModuleTransformer>();
                using (IKrlModuleTransformerSession session = toModel.CreateKrlModuleTransformerSession())
                {
                    // A second, data-only pass on the same session after the full one must leave
                    // the statement tree as it was: two statements, PTP and LOOP.
                    session.Transform(module, managed, TransformMode.All);
                    // The data-only pass a synchronization run makes first for a KRL-newer program.
                    session.Transform(module, managed, TransformMode.DataOnly);
                }

                IList<IStatement> main = program.MainRoutine.Statements;
                Assert.Equal(2, main.Count);
                Assert.IsType<MotionStatement>(main[0]);
                Assert.IsType<LoopStatement>(main[1]);
            }
        }

        [Fact]
        public void DataStoresWrittenAgainOverSingleCharacterLineBreaksKeepEndDat()
        {
            var files = new MemoryKrlFileSystem();
            IKrlDirectory folder = files.Root.CreateDirectory("R1").CreateDirectory("Program");
            IKrlFile src = folder.CreateFile("JOB.src");
            IKrlFile dat = folder.CreateFile("JOB.dat");
            var model = new KrlModel(new ThrowOnErrorStrategy());
            model.Parse(dat.GetModelManagerPath(), Dat);
            IKrlModule module = model.Parse(src.GetModelManagerPath(), Src);
            IManagedProgram managed = ManagedProgram(new HostProgram("JOB"), module, src, dat);
            // ProgramData's own step after the session's: the hidden fold of the data stores goes before ENDDAT.
            MethodInfo addDataStores = typeof(ProgramData).GetMethod("AddDataStores", BindingFlags.Instance | BindingFlags.NonPublic);
            // AddDataStores is not public, so it is reached by reflection; CreateDataStore gives
            // the program a data store for it to write.
            using (var variables = new SessionVariables(new[] { managed }))
            {
                var data = new ProgramData(managed, variables);
                data.CreateDataStore();
                // The .dat text uses single "\n" breaks instead of CRLF, the case under test.
                var result = new ProgramDataResult { Program = managed, DatCode = "DEFDAT JOB\nDECL INT COUNT=0\nENDDAT" };

                // The second write replaces the fold that the first one wrote.
                addDataStores.Invoke(data, new object[] { result });
                // A second call on the same result: the fold it writes must replace the first one,
                // which the single-";FOLD" assertion checks.
                addDataStores.Invoke(data, new object[] { result });
                data.Dispose();

                // Splitting on both break styles and dropping empty entries makes the line indexes
                // independent of which breaks were written.
                string[] lines = result.DatCode.Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
                Assert.Equal("DECL INT COUNT=0", lines[1]);
                // The fold follows the declaration directly, so it was placed before ENDDAT, which
                // must still be the last line.
                Assert.Equal(";FOLD LanviTix;%{h}", lines[2]);
                Assert.Equal("ENDDAT", lines.Last());
                Assert.Single(lines, l => l.StartsWith(";FOLD", StringComparison.Ordinal));
            }
        }

        /// <summary>
        /// The smallest routine context the routine transformer needs: a routine, a code builder,
        /// and IsMainRoutine always true.
        /// </summary>
        private sealed class MainRoutineContext : IRoutineTransformationContext
        {
            public MainRoutineContext(IRoutine routine, ICodeBuilder codeBuilder)
            {
                this.Routine = routine;
                this.CodeBuilder = codeBuilder;
            }

            public IRoutine Routine { get; }

            public bool IsMainRoutine => true;

            public ICodeBuilder CodeBuilder { get; }
        }

        /// <summary>KRL is case-insensitive: the lines in upper case, without indentation.</summary>
        private static string[] Normalize(string krl)
        {
            // Each line is upper-cased and its words joined by single spaces: "  lin {X 500}\t
            // C_DIS" becomes "LIN {X 500} C_DIS".
            return krl.Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries)
                .Select(line => string.Join(" ", line.ToUpperInvariant().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries)))
                .Where(line => line.Length > 0)
                .ToArray();
        }
    }
}
