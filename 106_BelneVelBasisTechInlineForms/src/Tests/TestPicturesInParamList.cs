/*
 * Shows an inline form with a PicData button and three labels separated by line breaks, then
 * writes a KRL fold when the form is accepted. OnDisplayInlineForm creates PicData before anything
 * uses it. On close, GenerateKrl and GetParameters read PicData.DisplayName, so they rely on
 * display having run first. WriteKrl replaces the current fold when editing and otherwise inserts
 * new lines and moves the cursor.
 */
using BelneVel.BasisTech.InlineForms.Tests.Structures;
using BelneVel.Common.Technology.InlineFormGeneration;
using BelneVel.Common.Technology.Krl;
using BelneVel.Common.Technology.TechHandler2;
using BelneVel.Common.Technology.TechHandler2.ParameterParser;
using BelneVel.Krl;
using System.Windows.Controls;


namespace BelneVel.BasisTech.InlineForms.Tests
{
    public class TestPicturesInParamList : InlineFormProviderBase
    {
        public PicData PicData { get; set; }

        protected override Control OnDisplayInlineForm(InlineFormParameters parameters, object[] transferParameters)
        {
            // Must run first, since PicData is null until this creates it.
            InitializeStructures(parameters);

            // "DummyList" matches the ParameterId of PicSelectList; null means no change callback
            // is registered.
            PicData.AddToInlineForm(null, "DummyList");

            InlineFormGenerator.AddLineBreak("LineBreak1");
            InlineFormGenerator.AddLabel("Test");

            InlineFormGenerator.AddLineBreak("LineBreak2");
            InlineFormGenerator.AddLabel("für");

            InlineFormGenerator.AddLineBreak("LineBreak3");
            InlineFormGenerator.AddLabel("Zeilenumbrüche");

            SoftKeyBars["Default"].Show();

            // "PicTest" is the same name used in PicData's Group1Picture attribute.
            return InlineFormGenerator.GenerateControl("PicTest");
        }

        private void InitializeStructures(InlineFormParameters parameters)
        {
            PicData = new PicData(this);
            PicData.DisplayName = "Pic1";
        }

        protected override void OnCloseInlineForm(bool accept)
        {
            base.OnCloseInlineForm(accept);

            // The base handler runs either way; KRL is generated and written only on accept.
            if (accept)
            {
                string krl = GenerateKrl();
                WriteKrl(krl);
            }
        }

        private void WriteKrl(string krl)
        {
            // Edit overwrites the fold that was opened; other open actions add new lines.
            if (OpenReason.OpenAction == OpenActions.Edit)
            {
                Module.ReplaceCurrentFold(krl);
            }
            else
            {
                if (Module.CursorWasOnClosedFoldOnOpening)
                {
                    // The returned line number is used to put the cursor one line below it.
                    int line = Module.InsertLinesAfterCurrentFold(krl);
                    Module.LineCursorIsOn = line + 1;
                }
                else
                {
                    Module.InsertLines(Module.LineCursorWasOnOpening, krl);
                    Module.LineCursorIsOn = Module.LineCursorWasOnOpening + 1;
                }
            }
        }

        private string GenerateKrl()
        {
            StatementList statements = new StatementList();

            statements.Add(new Fold()
            {
                Value = "TEST-ILF Pic=" + PicData.DisplayName + "@Test@für@Zeilenumbüche ;%{PE}",
            });

            // The parameters go between the named start and end markers inside the fold, before
            // FoldEnd closes it.
            statements.Add(GetParameters(), "FoldParametersStart", "FoldParametersEnd");
            statements.Add(new FoldEnd());

            return statements.ToKrl();
        }

        private InlineFormParameters GetParameters()
        {
            InlineFormParameters parameters = new InlineFormParameters();
            parameters.Add("IlfProvider", ProviderName);
            parameters.Add("PicDataName", PicData.DisplayName);

            return parameters;
        }
    }
}
