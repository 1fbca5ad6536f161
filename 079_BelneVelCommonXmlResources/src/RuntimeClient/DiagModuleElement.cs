/*
 * Exposes one text entry of a loaded module through IModuleElement. The entry is looked up once in
 * the constructor, so Text, MessageNumber and MessageType read that cached entry, while
 * LanguageCode asks the module to resolve the entry's language on each call.
 */
using BelneVel.Common.XmlResources.Model;

namespace BelneVel.Common.XmlResources.RuntimeClient
{
    public class DiagModuleElement : IModuleElement
    {
        LoadedModule module;
        string key;
        TextEntry entry;

        internal DiagModuleElement(LoadedModule module, string key)
        {
            this.module = module;
            this.key = key;
            entry = module.GetTextEntry(key);
        }

        public ILoadedModule Module
        {
            get { return module; }
        }

        public string ModuleName
        {
            get { return module.Name; }
        }

        public string Key
        {
            get { return key; }
        }

        public string Text
        {
            get { return entry.Text; }
        }

        public string LanguageCode
        {
            get
            {
                // The module resolves the language because the entry holds only an index to a
                // language code, not the code itself.
                return module.GetLanguageOfEntry(entry);
            }
        }

        public int MessageNumber
        {
            get { return entry.MessageNumber; }
        }

        public MessageType MessageType
        {
            get { return entry.MessageType; }
        }
    }
}
