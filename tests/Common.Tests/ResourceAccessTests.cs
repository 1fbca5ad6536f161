/*
 * Exercises two resource accessors against the process-wide CultureSwitch. One is a caching
 * SimpleResourceAccessor over an in-memory ResourceManager. The other is a
 * FrameworkResourceAccessor that reads a module from a kxr XML file registered with the
 * application environment. Both tests change CultureSwitch.CurrentCulture, so the class joins the
 * shared "Culture" collection, which xUnit runs one test at a time. Keys that are not found are
 * expected back with a leading '#'.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Resources;
using BelneVel.Common.Configuration;
using BelneVel.Common.ResourceAccess;
using Xunit;

namespace Common.Tests
{
    [Collection("Culture")]
    public class ResourceAccessTests
    {
        /// <summary>
        /// Any culture whose two-letter language is "de" gets the German table and every other
        /// culture the English one. An unknown name returns null, which the accessors are expected
        /// to turn into the '#'-marked key.
        /// </summary>
        private class DictionaryResourceManager : ResourceManager
        {
            public override string GetString(string name, CultureInfo culture)
            {
                var texts = culture.TwoLetterISOLanguageName == "de"
                    ? new Dictionary<string, string> { { "Greeting", "Hallo {0}" } }
                    : new Dictionary<string, string> { { "Greeting", "Hello {0}" } };
                return texts.TryGetValue(name, out var text) ? text : null;
            }
        }

        [Fact]
        public void CachingAccessorFollowsCultureSwitchAndMarksMissingKeys()
        {
            var changes = new List<string>();
            System.EventHandler<CultureChangedEventArgs> onChanged = (s, e) => changes.Add(e.NewCulture.Name);
            // CultureChanged is reached through the type, so the handler is removed after the
            // using block; otherwise later culture switches would keep adding to this list.
            CultureSwitch.CultureChanged += onChanged;
            using (var resources = new SimpleResourceAccessor(new DictionaryResourceManager(), true))
            {
                CultureSwitch.CurrentCulture = new CultureInfo("de-DE");
                // With de-DE current, "Hallo {0}" is formatted with the extra argument, giving
                // "Hallo Welt".
                Assert.Equal("Hallo Welt", resources.GetString(this, "Greeting", "Welt"));
                CultureSwitch.CurrentCulture = new CultureInfo("en-US");
                // After the switch to en-US, the cached Strings table returns the English text
                // unformatted. The cache therefore has to follow the culture change rather than
                // keep the German entry.
                Assert.Equal("Hello {0}", resources.Strings["Greeting"]);
                Assert.Equal("#Missing", resources.GetString(null, "Missing"));
            }
            CultureSwitch.CultureChanged -= onChanged;
            Assert.Equal(new[] { "de-DE", "en-US" }, changes);
        }

        [Fact]
        public void FrameworkAccessorReadsKxrModuleWithLanguageFallback()
        {
            // A fresh, uniquely named temp folder per run, so the registered kxr directory holds
            // only this one file.
            string dir = Path.Combine(Path.GetTempPath(), "kxr-" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "menu.kxr"),
                "<resources xml:lang='en'><module name='MenuBar'>" +
                "<uiText key='CmdLastCmd'><text>Last command</text><text xml:lang='de'>Letzter Befehl</text></uiText>" +
                "<uiText key='CmdOpen'><text>Open</text></uiText></module></resources>");
            ApplicationEnvironment.Current.RegisterKxrDirectory(dir);

            // de-AT has no text of its own. CmdLastCmd is expected to resolve through its "de"
            // text, while CmdOpen, which has only the untagged text, falls back to that.
            CultureSwitch.CurrentCulture = new CultureInfo("de-AT");
            var resources = new FrameworkResourceAccessor("MenuBar", false);
            Assert.Equal("Letzter Befehl", resources.GetString(this, "CmdLastCmd"));
            Assert.Equal("Open", resources.GetString(this, "CmdOpen"));
            Assert.Equal("#CmdClose", resources.GetString(this, "CmdClose"));
            Directory.Delete(dir, true);
        }
    }
}
