/*
 * Generates a program synchronisation call for a team of robots. The properties read and write the
 * SyncList, SyncId and Wait parameters. When inline form is off, both GenerateCode overloads
 * return a one-line SYNCCMD expert call; otherwise they hand off to the base class with the
 * registered callbacks. Inline content writes SYNCCMD(#ProgSync, "label", list). The fold line
 * shows the label, an arrow, the sync list as a bit mask, and WAIT or NO WAIT.
 */
using Landalia.TechnologyCore.Utils;
using System.Collections.Generic;

namespace Landalia.TechnologyCore.CodeGenerators
{
    public class ProgSyncCodeGenerator : ExtendableInlineFormCodeGenerator
    {
        public ProgSyncCodeGenerator(IDictionary<string, ICommandParameter> parameters)
            : base(parameters)
        {
            RegisterFoldTextCallback(CreateFold);
            RegisterContentCallback(CreateCode);
        }

        public ProgSyncCodeGenerator()
            : this(RoboTeamParameterBuilder.ForProgSync().ToDictionary())
        {
        }

        public int SyncList
        {
            // The getter supplies a fallback of 1.
            get { return this.GetParameterValue<int>("SyncList", p => 1); }
            set { this.SetParameterValue("SyncList", value); }
        }

        public string SyncLabel
        {
            // The label is stored under the key "SyncId", not "SyncLabel", and the getter supplies
            // an empty string as fallback.
            get { return this.GetParameterValue<string>("SyncId", p => string.Empty); }
            set { this.SetParameterValue("SyncId", value); }
        }

        public bool Wait
        {
            get { return this.GetParameterValue<bool>("Wait"); }
            set { this.SetParameterValue("Wait", value); }
        }

        public override ICodeGeneratorResult GenerateCode(ICodeGeneratorEnvironment environment)
        {
            if (!ParameterDictionary.UseInlineForm())
            {
                return GenerateExpertCode();
            }

            return base.GenerateCode(environment);
        }

        private ICodeGeneratorResult GenerateExpertCode()
        {
            // SyncLabel "A1" with SyncList 3 gives SYNCCMD(#PROGSYNC, "A1", 3); the label is
            // placed between quotes as it stands.
            return new CodeGeneratorResult($"SYNCCMD(#PROGSYNC, \"{SyncLabel}\", {SyncList})");
        }

        public override ICodeGeneratorResult GenerateCode()
        {
            if (!ParameterDictionary.UseInlineForm())
            {
                return GenerateExpertCode();
            }

            return base.GenerateCode();
        }

        private void CreateCode(ICodeGenerationContext content)
        {
            using (var rootScope = content.CreateScope("call"))
            {
                rootScope.AppendInScope("name", "SYNCCMD");
                rootScope.AppendInScope("braceOpen", "(");

                using (var parameters = rootScope.CreateScope("parameters"))
                {
                    using (var syncType = parameters.CreateScope("syncType"))
                    {
                        // The inline form writes #ProgSync in mixed case, while the expert line
                        // writes #PROGSYNC.
                        syncType.AppendInScope("value", "#ProgSync");
                    }

                    using (var syncLabel = parameters.CreateScope("syncLabel"))
                    {
                        syncLabel.AppendInScope("separator", ", ");
                        // This reuses the SyncLabel property, so an empty fallback label produces
                        // "".
                        syncLabel.AppendInScope("value", "\"" + SyncLabel + "\"");
                    }

                    using (var syncList = parameters.CreateScope("syncList"))
                    {
                        syncList.AppendInScope("separator", ", ");
                        syncList.AppendInScope("value", SyncList.ToInvariantString());
                    }
                }

                rootScope.AppendInScope("braceClose", ")");
                rootScope.AppendLine();
            }
        }

        private void CreateFold(ICodeGenerationContext foldText)
        {
            foldText.AppendInScope("label", "PROGSYNC");

            using (var syncId = foldText.CreateScope("syncmark"))
            {
                syncId.AppendInScope("separator", " ");
                // This reads SyncId directly, without the empty-string fallback that SyncLabel
                // supplies.
                syncId.AppendInScope("value", this.GetParameterValue<string>("SyncId"));
            }

            using (var arrow = foldText.CreateScope("arrow"))
            {
                arrow.AppendInScope("separator", " ");
                arrow.AppendInScope("value", "->");
            }

            using (var syncList = foldText.CreateScope("syncList"))
            {
                // OR-ing with 0x01 always sets the lowest bit of the displayed mask, so a SyncList
                // of 6 is shown as mask 7; the generated SYNCCMD code uses the unmodified value.
                var mask = new KrlBitMask(SyncList | 0x01);
                syncList.AppendInScope("separator", " ");
                syncList.AppendInScope("value", mask.ToFoldSyntax());
            }

            using (var wait = foldText.CreateScope("wait"))
            {
                wait.AppendInScope("separator", " ");
                // The Wait flag appears only in the fold text; neither the inline content nor the
                // expert line uses it.
                wait.AppendInScope("value", Wait ? "WAIT" : "NO WAIT");
            }

            foldText.Append(" ");
        }
    }
}
