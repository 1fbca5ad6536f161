/*
 * Holds the result of a type lookup: the matched type and its file, plus further matches from
 * other files.
 */
using BelneVel.Krl2.ObjectModel;
using System;
using System.Collections.Generic;

namespace BelneVel.Krl2.Parsing {
    public class TypeInfo {
        public TypeInfo() {
            AmbiguousTypes = new List<TypeInfo>();
        }

        public IList<TypeInfo> AmbiguousTypes {
            get; set;
        }

        public bool Exists {
            get { return Type != null; }
        }

        public string FilePath {
            get; set;
        }

        /// <summary>
        /// True once a second file holding the name was added.
        /// </summary>
        public bool IsAmbiguous {
            get { return AmbiguousTypes.Count > 0;  }
        }

        public CustomDataType Type {
            get; set;
        }
    }
}
