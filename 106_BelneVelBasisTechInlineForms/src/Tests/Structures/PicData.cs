/*
 * Defines a picture-test structure for an inline form, whose attributes give it a KRL type, group
 * label, value prefix and group picture. Entries and Pictures are lazily built lookup tables keyed
 * by the same string ids, and PicSelectList's IsList attribute refers to both by property name.
 * AddToInlineForm uses the provider passed to the constructor to add a parameter list button
 * showing DisplayName.
 */
using BelneVel.Common.Technology.InlineFormGeneration;
using BelneVel.Common.Technology.InlineFormGeneration.Attributes;
using BelneVel.Common.Technology.Krl;
using BelneVel.Common.Technology.Krl.Attributes;
using BelneVel.Common.Technology.TechHandler2;
using System;
using System.Collections.Generic;

namespace BelneVel.BasisTech.InlineForms.Tests.Structures
{
    [KrlType("PICDAT")]
    [GroupLabel("Picturetest")]
    [ValueNamePrefix("Landalia.PicData")]
    [Group1Picture("PicTest", "PicTest", "Right", "")]
    public class PicData : GenericStructure
    {
        /// <summary>
        /// Kept because the base constructor receives only the configuration, while AddToInlineForm
        /// needs the provider's InlineFormGenerator.
        /// </summary>
        private readonly InlineFormProviderBase provider;

        public PicData(InlineFormProviderBase provider)
                : base(provider.Configuration)
        {
            this.provider = provider;
        }

        [Label("DummyInt")]
        [ParameterId("DummyInt")]
        [IsVisibleInParaList(2)]
        public int DummyInt { get; set; }

        public string DisplayName { get; set; }

        private Dictionary<string, string> entries;

        public Dictionary<string, string> Entries
        {
            get
            {
                // Built on the first get and reused afterwards, so every caller sees the same
                // dictionary instance.
                if (entries == null)
                {
                    entries = new Dictionary<string, string>
                    {
                        {"0", "Kein Bild" },
                        {"1", "Fahrrad" },
                        {"2", "Motorrad" },
                        {"3", "Auto" },
                        {"4", "Bus" },
                        {"5", "LKW" }
                    };
                }
                return entries;
            }
        }

        private Dictionary<string, string> pictures;

        public Dictionary<string, string> Pictures
        {
            get
            {
                // Keys "1" to "5" match those in Entries; Entries' key "0" has no picture here, so
                // looking up "0" finds nothing.
                if (pictures == null)
                {
                    pictures = new Dictionary<string, string>
                    {
                        {"1", "pack://application:,,,/BelneVel.BasisTech.InlineForms;component/Resources/Images/Fahrrad.png" },
                        {"2", "pack://application:,,,/BelneVel.BasisTech.InlineForms;component/Resources/Images/Motorrad.png" },
                        {"3", "pack://application:,,,/BelneVel.BasisTech.InlineForms;component/Resources/Images/Auto.png" },
                        {"4", "pack://application:,,,/BelneVel.BasisTech.InlineForms;component/Resources/Images/Bus.png" },
                        {"5", "pack://application:,,,/BelneVel.BasisTech.InlineForms;component/Resources/Images/LKW.png" }

                    }; ;
                }
                return pictures;
            }
        }

        /// <summary>
        /// The two names are plain strings, so renaming Entries or Pictures also means updating
        /// this attribute.
        /// </summary>
        [IsList("Entries", "Pictures")]
        [Label("DummyList")]
        [ParameterId("DummyList")]
        [IsVisibleInParaList(1)]
        public string PicSelectList { get; set; }

        public override string VariableName
        {
            // For example, DisplayName "Pic1" gives "PICPic1"; a null DisplayName gives just
            // "PIC".
            get { return "PIC" + DisplayName; }
        }

        internal virtual void AddToInlineForm(Action<ChildBase, string, string> onChanged, string parameterId)
        {
            // Generate the Control
            InlineFormParameterListButton textBoxDisplayName = provider.InlineFormGenerator.AddParameterListButton(parameterId, onChanged, null, this);
            // The button shows DisplayName and limits input to 24 characters; onChanged may be
            // null, as the test provider passes it.
            textBoxDisplayName.Value = DisplayName;
            textBoxDisplayName.MaxLength = 24;
        }
    }
}
