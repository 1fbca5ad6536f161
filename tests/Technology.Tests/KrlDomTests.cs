using System;
using System.IO;
using System.Linq;
using BelneVel.KrcFileLib;
using BelneVel.KrcFileLib.Code;
using BelneVel.KrcFileLib.Code.KRLDOM;
using Xunit;

namespace Technology.Tests
{
    public class KrlDomTests
    {
        private const string MotionFold =
            ";FOLD PTP P1 Vel=100 % PDAT1 Tool[1] Base[0];%{PE}%MKUKATPBASIS,%CMOVE,%VPTP,%P 1:PTP, 2:P1, 3:, 5:100, 7:PDAT1";

        private static readonly string Module = string.Join(Environment.NewLine,
            "&ACCESS RVP",
            "&REL 3",
            "&COMMENT pick part",
            "DEF demo( )",
            "DECL INT counter",
            MotionFold,
            "$BWDSTART=FALSE",
            "PTP XP1",
            ";ENDFOLD",
            "LIN {X 100.0, Y 0.0, Z 50.0, A 0.0, B 90.0, C 0.0} C_DIS",
            "IF counter > 3 THEN",
            "  counter = 0",
            "ENDIF",
            "END",
            "DEFDAT demo",
            "DECL GLOBAL INT limit=5",
            "DECL REAL speeds[2]",
            "speeds[1]=0.5",
            "ENDDAT");

        [Fact]
        public void ParseReadsDeclarationFoldAndMotionIntoTheModule()
        {
            KRLModule module = KRLDomProvider.CreateParser().Parse(new StringReader(Module));

            Assert.Equal("demo", module.Name);
            Assert.Equal(SourceTypes.Src, module.SourceType);
            Assert.Equal(3, module.Header.Release);
            Assert.Equal("pick part", module.Header.Comment);
            Assert.True(module.HasData);

            var method = module.Members.OfType<KRLMemberMethod>().Single();
            Assert.Equal("demo", method.Name);
            var statements = method.Statements.Cast<KRLStatement>().ToList();

            var declaration = Assert.IsType<KRLVariableDeclarationStatement>(statements[0]);
            Assert.Equal("INT", declaration.Type.TypeName);
            Assert.Equal("counter", declaration.Name);
            Assert.Equal(5, declaration.LinePragma.LineNumber);

            // the inline form's fold: its parameters are read back, and its title is written as it was read
            var fold = Assert.IsType<KRLTechFoldStatement>(statements[1]);
            Assert.Equal("KUKATPBASIS", fold.Module);
            Assert.Equal("MOVE", fold.Command);
            Assert.Equal("PTP", fold.Variant);
            Assert.Equal("P1", fold.Parameters[1]);
            Assert.Null(fold.Parameters[3]);
            Assert.Equal(FoldAttributes.Parent | FoldAttributes.Expert, fold.FoldAttribute);
            Assert.Equal(MotionFold.Substring(";FOLD ".Length).Replace(";%{", " ;%{"), fold.FoldTitel);
            Assert.IsType<KRLAssignStatement>(fold.Statements[0]);
            Assert.Equal("PTP XP1", Assert.IsType<KRLSnippetStatement>(fold.Statements[1]).Text);

            Assert.StartsWith("LIN {X 100.0", Assert.IsType<KRLSnippetStatement>(statements[2]).Text);
            var condition = Assert.IsType<KRLConditionStatement>(statements[3]);
            Assert.Equal("counter > 3", ((KRLSnippetExpression)condition.Condition).Text);
            Assert.Single(condition.TrueStatements);

            var data = module.Members.OfType<KRLMemberVariable>().ToList();
            Assert.Equal(new[] { "limit", "speeds" }, data.Select(v => v.Name));
            Assert.Equal(MemberAttributes.Global, data[0].Attributes);
            Assert.Equal("5", ((KRLSnippetExpression)data[0].InitExpression).Text);
            Assert.Single(data[1].ArrayElementAssignments);
        }

        [Fact]
        public void GeneratorWritesTheParsedModuleAsSourceAndDataList()
        {
            KRLModule module = KRLDomProvider.CreateParser().Parse(new StringReader(Module));
            var source = new StringWriter();
            var data = new StringWriter();

            KRLDomProvider.CreateGenerator().GenerateCodeFromModule(module, data, source, null);

            var sourceLines = Lines(source);
            Assert.Contains("&COMMENT pick part", sourceLines);
            int def = sourceLines.IndexOf("DEF demo()");
            Assert.True(def >= 0);
            Assert.Equal(MotionFold.Replace(";%{", " ;%{"), sourceLines[def + 1]);
            Assert.Equal("PTP XP1", sourceLines[def + 2]);
            Assert.Equal(";ENDFOLD", sourceLines[def + 3]);
            Assert.StartsWith("LIN {X 100.0", sourceLines[def + 4]);
            Assert.Contains("END", sourceLines);

            var dataLines = Lines(data);
            Assert.Contains("DEFDAT demo", dataLines);
            Assert.Contains("DECL GLOBAL INT limit = 5", dataLines);
            Assert.Contains("DECL REAL speeds[2]", dataLines);
            Assert.Contains("speeds[1]=0.5", dataLines);
            Assert.Equal("ENDDAT", dataLines.Last());
        }

        private static System.Collections.Generic.List<string> Lines(StringWriter writer)
        {
            return writer.ToString().Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0).ToList();
        }

        [Fact]
        public void ParseRefusesAFoldWithoutEnd()
        {
            var text = string.Join(Environment.NewLine, "DEF demo( )", MotionFold, "PTP XP1", "END");

            var error = Assert.Throws<FormatException>(() => KRLDomProvider.CreateParser().Parse(new StringReader(text)));
            Assert.Contains(";FOLD without ;ENDFOLD", error.Message);
        }

        [Fact]
        public void ModuleFileIsReadThroughKrcFileAndParsed()
        {
            // A file outside of the controller's paths is read by KRCFile as a plain file.
            string folder = Path.Combine(Path.GetTempPath(), "KrlDomTests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                string path = Path.Combine(folder, "demo.src");
                File.WriteAllText(path, Module);
                Assert.True(KRCFile.Exists(path));

                KRLModule module;
                using (var reader = KRCFile.OpenText(path))
                {
                    module = KRLDomProvider.CreateParser().Parse(reader);
                }
                Assert.Equal("demo", module.Name);
                Assert.Equal(2, module.Members.OfType<KRLMemberVariable>().Count());
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
