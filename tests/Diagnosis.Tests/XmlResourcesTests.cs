/*
 * Checks how message resources resolve languages when an element carries none. An info without a
 * language is found under the resources' default language, and a text without a language keeps the
 * default when another text names a different one.
 */
using BelneVel.Common.XmlResources.Model;
using Xunit;

namespace Diagnosis.Tests
{
    public class XmlResourcesTests
    {
        [Fact]
        public void MessageInfoWithoutLanguageIsFoundInTheDefaultLanguage()
        {
            var resources = new ResourcesElement { DefaultLanguageCode = "en" };
            var module = new ModuleElement("Module");
            resources.AddModule(module);
            var message = new MessageElement("Msg1");
            module.AddElement(message);

            // Created with no language code, so the lookup has to fall back to the default en.
            var info = new MessageInfoElement();
            message.AddMessageInfo(info);

            Assert.Same(info, message.GetMessageInfoByLanguage("en"));
        }

        [Fact]
        public void DefaultLanguageStaysWhenInheritingAndExplicitLanguagesDiffer()
        {
            var resources = new ResourcesElement { DefaultLanguageCode = "en" };
            var module = new ModuleElement("Module");
            resources.AddModule(module);
            var message = new MessageElement("Msg1");
            module.AddElement(message);
            message.AddTextElement(new TextElement());
            message.AddTextElement(new TextElement("de"));

            // The unnamed text and the de text disagree, so no new default is set and the call
            // reports false.
            Assert.False(resources.TrySetDefaultLanguage());
            Assert.Equal("en", resources.DefaultLanguageCode);
            Assert.NotNull(message.GetTextByLanguage("en"));
            Assert.NotNull(message.GetTextByLanguage("de"));
        }
    }
}
