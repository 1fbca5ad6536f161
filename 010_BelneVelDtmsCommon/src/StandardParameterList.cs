/*
 * Reads an XML device description into a tree of plain objects, in one direction only: every
 * WriteXml here throws NotSupportedException. Reading starts at InterbusBasedDeviceInformation.
 * Its device element is handed to InterbusBasedDevice, whose DeviceFunctionObject children lead on
 * to the standard parameter list and from there to parameter lists, relation lists and menus, each
 * nested object created and given the same XmlReader. Most ReadXml methods share one shape: check
 * the start tag, take the attributes, then loop over child nodes until the element's own end tag.
 * The reader's position is therefore the only state passed between them, and each call must leave
 * it where the caller's next Read expects. Repeatable children are gathered in lists and stored as
 * arrays at the end, while single children and text values are simply assigned.
 */
using System;
using System.Collections.Generic;
using SXS = System.Xml.Serialization;
using SX = System.Xml;
namespace BelneVel.Dtms.Common
{
    namespace Xml.Fdcml
    { 
        /// <summary>
        /// Root of the tree. Unlike most classes below, its profile values come from the text of
        /// child elements rather than from attributes, and the device is the only nested object it
        /// builds.
        /// </summary>
        [System.CLSCompliant( false )]  
		[System.Runtime.InteropServices.ComVisible( false )]  
        public class InterbusBasedDeviceInformation : SXS::IXmlSerializable, IXmlReadable, IXmlWritable
        {
            public string ProfileIdentification { get; set; }
            
            /// <summary>
            /// Set from the child element spelled ProfileClassID; the switch compares names
            /// case-sensitively, so a child named profileClassID would not reach this property.
            /// </summary>
            public string ProfileClassId { get; set; }
            
            public string ProfileSource { get; set; }
            
            public string ProfileName { get; set; }
            
            public string ProfileDate { get; set; }
            
            public string ProfileRevision { get; set; }
            
            /// <summary>
            /// Kept as the raw text of its element; nothing in this class parses it.
            /// </summary>
            public string ISO15745EditionNumber { get; set; }
            
            public InterbusBasedDevice InterbusBasedDevice { get; set; }
            
            /// <summary>
            /// Returns null, as IXmlSerializable allows; none of the classes in this namespace
            /// offers a schema.
            /// </summary>
            public System.Xml.Schema.XmlSchema GetSchema() {
                return null;
            }
            
            /// <summary>
            /// Reads one INTERBUSBasedDeviceInformation element. The reader must already be on its
            /// start tag. Child elements are consumed one by one until the closing tag ends the
            /// loop, and then two values are checked for.
            /// </summary>
            public void ReadXml ( System.Xml.XmlReader reader ) {
                // Checks that the current node is an element with this exact name before anything
                // else is read; the check itself is done by SerializerHelper.
                SerializerHelper . Expect( reader, System.Xml.XmlNodeType.Element, "INTERBUSBasedDeviceInformation" );
                // Captured before any MoveToAttribute call, because once the reader sits on an
                // attribute IsEmptyElement reports false, and a self-closing element would then
                // send the loop below reading on into the siblings that follow it.
                var isEmpty = reader.IsEmptyElement;
                // Walks the attributes from last to first. Namespace declarations, either xmlns
                // itself or any xmlns: prefix, are skipped, and every other attribute is handed to
                // UnexpectedAttribute, since this element defines none of its own.
                for ( int index = reader.AttributeCount - 1 ; index >= 0 ; index-- ) {
                    reader.MoveToAttribute( index );
                    if ( (string.Intern( reader.Name ) == "xmlns") || (reader.Prefix == "xmlns") ) continue;
                    SerializerHelper.UnexpectedAttribute( reader );
                }
                // Skipped for a self-closing element: no child is read, so every profile property
                // keeps its current value and both checks after the loop see null on a fresh
                // object.
                if ( ! isEmpty ) {
                    // From the last attribute visited, the first Read moves to this element's
                    // first child node. If the input runs out, Read returns false and the loop
                    // ends without seeing an end tag.
                    while ( reader.Read() ) {
                        var nodeType = reader.NodeType;
                        // The first EndElement met here is this element's own closing tag,
                        // provided each child read leaves the reader on that child's end tag, as
                        // the reads in this file do.
                        if ( nodeType == System.Xml.XmlNodeType.EndElement ) break;
                        switch ( nodeType ) {
                            case System.Xml.XmlNodeType.Element: {
                                // Children are matched by LocalName, so a namespace prefix on a
                                // child does not change which case is taken.
                                switch ( reader.LocalName ) {
                                    case "ProfileIdentification":
                                        // ReadString gathers the element's text and stops on its
                                        // closing tag, which the loop's next Read steps past. If
                                        // the same child appears twice, the later value overwrites
                                        // the earlier one.
                                        ProfileIdentification = reader.ReadString();
                                        break;
                                    case "ProfileClassID":
                                        ProfileClassId = reader.ReadString();
                                        break;
                                    case "ProfileSource":
                                        ProfileSource = reader.ReadString();
                                        break;
                                    case "ProfileName":
                                        ProfileName = reader.ReadString();
                                        break;
                                    case "ProfileDate":
                                        ProfileDate = reader.ReadString();
                                        break;
                                    case "ProfileRevision":
                                        ProfileRevision = reader.ReadString();
                                        break;
                                    case "ISO15745EditionNumber":
                                        ISO15745EditionNumber = reader.ReadString();
                                        break;
                                    case "INTERBUSBasedDevice":
                                        // A fresh object is built for each occurrence, so a second
                                        // INTERBUSBasedDevice element replaces the first rather
                                        // than merging with it.
                                        this.InterbusBasedDevice = new InterbusBasedDevice();
                                        this.InterbusBasedDevice.ReadXml(reader);
                                        break;
                                    default:
                                        // Any child name not listed above goes to the helper; the
                                        // loop then carries on with the next Read.
                                        SerializerHelper.UnexpectedElement(reader);
                                        break;
                                }
                                break;
                            }
                            // Whitespace and comments between children are ignored. Any other node
                            // type, such as text or CDATA directly inside this element, falls to
                            // the default case below.
                            case System.Xml.XmlNodeType.Whitespace:
                            case System.Xml.XmlNodeType.Comment: {
                                break;
                            }
                            default: {
                                SerializerHelper.UnexpectedNodeType(reader);
                                break;
                            }
                        }
                    }
                }
                // The condition is true only when the child was never read. On a self-closing
                // element, or one without these children, both checks receive true, while the
                // other profile values may stay null without any check.
                SerializerHelper.ExpectIf( reader, ProfileIdentification == null, System.Xml.XmlNodeType.Element, "ProfileIdentification" );
                SerializerHelper.ExpectIf( reader, ProfileClassId == null, System.Xml.XmlNodeType.Element, "ProfileClassId" );
            }
            
            /// <summary>
            /// Writing is not offered: every class here throws NotSupportedException from WriteXml,
            /// so these objects can be read through IXmlSerializable but never written back out
            /// that way.
            /// </summary>
            public void WriteXml ( System.Xml.XmlWriter writer ) {
                throw new System.NotSupportedException();
            }
            
        }
        /// <summary>
        /// Holds the file and format details as attributes of the INTERBUSBasedDevice element. Its
        /// children are an identity object, a manager object and any number of function objects.
        /// </summary>
        [System.CLSCompliant( false )]  
		[System.Runtime.InteropServices.ComVisible( false )]  
        public class InterbusBasedDevice : SXS::IXmlSerializable, IXmlReadable, IXmlWritable
        {
            public string FileName { get; set; }
            
            public string FileCreator { get; set; }
            
            public string FileCreationDate { get; set; }
            
            public string FileModificationDate { get; set; }
            
            public string FileVersion { get; set; }
            
            public string FormatVersion { get; set; }
            
            public string FormatName { get; set; }
            
            public DeviceIdentityObject DeviceIdentityObject { get; set; }
            
            public DeviceManagerObject DeviceManagerObject { get; set; }
            
            /// <summary>
            /// Always assigned at the end of ReadXml, so after a read it holds the function objects
            /// of that element alone, in document order.
            /// </summary>
            public DeviceFunctionObject[] DeviceFunctionObjects { get; set; }
            
            public string SupportedLanguages { get; set; }
            
            public System.Xml.Schema.XmlSchema GetSchema() {
                return null;
            }
            
            /// <summary>
            /// Reads one INTERBUSBasedDevice element: attributes first, then child elements, and
            /// finally the gathered function objects are stored as an array.
            /// </summary>
            public void ReadXml ( System.Xml.XmlReader reader ) {
                // Function objects are gathered here and turned into an array only after the loop,
                // so earlier contents of DeviceFunctionObjects are replaced, never appended to.
                List<DeviceFunctionObject> functionObjects = new List<DeviceFunctionObject>();
                SerializerHelper . Expect( reader, System.Xml.XmlNodeType.Element, "INTERBUSBasedDevice" );
                var isEmpty = reader.IsEmptyElement;
                for ( int index = reader.AttributeCount - 1 ; index >= 0 ; index-- ) {
                    reader.MoveToAttribute( index );
                    // Attributes are matched by their qualified Name, while child elements are
                    // matched by LocalName. ReadContentAsString returns each attribute value as
                    // plain text, with no date or number conversion.
                    switch ( string.Intern( reader.Name ) ) {
                        case "xmlns": { continue; }
                        case "fileName": { FileName = reader.ReadContentAsString(); break; }
                        case "fileCreator": { FileCreator = reader.ReadContentAsString(); break; }
                        case "fileCreationDate": { FileCreationDate = reader.ReadContentAsString(); break; }
                        case "fileModificationDate": { FileModificationDate = reader.ReadContentAsString(); break; }
                        case "fileVersion": { FileVersion = reader.ReadContentAsString(); break; }
                        case "formatVersion": { FormatVersion = reader.ReadContentAsString(); break; }
                        case "formatName": { FormatName = reader.ReadContentAsString(); break; }
                        case "supportedLanguages": { SupportedLanguages = reader.ReadContentAsString(); break; }
                        // Any other name is allowed only when it is a prefixed namespace
                        // declaration such as xmlns:x; everything else goes to
                        // UnexpectedAttribute.
                        default: {
                            if ( (reader.Prefix == "xmlns") ) continue;
                            SerializerHelper.UnexpectedAttribute( reader );
                            break;
                        }
                    } // switch
                }
                // A self-closing INTERBUSBasedDevice still gets its attribute values, but identity
                // and manager stay null and the function-object array ends up empty.
                if ( ! isEmpty ) {
                    while ( reader.Read() ) {
                        var nodeType = reader.NodeType;
                        if ( nodeType == System.Xml.XmlNodeType.EndElement ) break;
                        switch ( nodeType ) {
                            case System.Xml.XmlNodeType.Element: {
                                switch ( reader.LocalName ) {
                                    case "DeviceIdentityObject":
                                        // Single-valued: a second DeviceIdentityObject element
                                        // replaces the object built for the first.
                                        this.DeviceIdentityObject = new DeviceIdentityObject();
                                        this.DeviceIdentityObject.ReadXml(reader);
                                        break;
                                    case "DeviceManagerObject":
                                        this.DeviceManagerObject = new DeviceManagerObject();
                                        this.DeviceManagerObject.ReadXml(reader);
                                        break;
                                    case "DeviceFunctionObject":
                                        // Each occurrence becomes its own object, so three
                                        // DeviceFunctionObject children give an array of three in
                                        // the order they appear.
                                        DeviceFunctionObject functionObject = new DeviceFunctionObject();
                                        functionObject.ReadXml(reader);
                                        functionObjects.Add(functionObject);
                                        break;
                                    default:
                                        SerializerHelper.UnexpectedElement(reader);
                                        break;
                                }
                                break;
                            }
                            case System.Xml.XmlNodeType.Whitespace:
                            case System.Xml.XmlNodeType.Comment: {
                                break;
                            }
                            default: {
                                SerializerHelper.UnexpectedNodeType(reader);
                                break;
                            }
                        }
                    }
                }
                // Also reached on the self-closing path, so a device with no function objects
                // yields an empty array rather than null.
                DeviceFunctionObjects = ( functionObjects . ToArray() );
            }
            
            public void WriteXml ( System.Xml.XmlWriter writer ) {
                throw new System.NotSupportedException();
            }
            
        }
        /// <summary>
        /// Holds at most one safety list and one standard list. The child names are matched in
        /// lower camel case, while this element itself is named DeviceFunctionObject.
        /// </summary>
        [System.CLSCompliant( false )]  
		[System.Runtime.InteropServices.ComVisible( false )]  
        public class DeviceFunctionObject : SXS::IXmlSerializable, IXmlReadable, IXmlWritable
        {
            public SafetyParameterList SafetyParameterList { get; set; }
            
            public StandardParameterList StandardParameterList { get; set; }
            
            public System.Xml.Schema.XmlSchema GetSchema() {
                return null;
            }
            
            /// <summary>
            /// Reads one DeviceFunctionObject element. It takes no attributes of its own and keeps
            /// no arrays, so nothing is assigned after the loop.
            /// </summary>
            public void ReadXml ( System.Xml.XmlReader reader ) {
                SerializerHelper . Expect( reader, System.Xml.XmlNodeType.Element, "DeviceFunctionObject" );
                var isEmpty = reader.IsEmptyElement;
                for ( int index = reader.AttributeCount - 1 ; index >= 0 ; index-- ) {
                    reader.MoveToAttribute( index );
                    if ( (string.Intern( reader.Name ) == "xmlns") || (reader.Prefix == "xmlns") ) continue;
                    SerializerHelper.UnexpectedAttribute( reader );
                }
                // For a self-closing DeviceFunctionObject both list properties stay as they were,
                // null on a fresh object.
                if ( ! isEmpty ) {
                    while ( reader.Read() ) {
                        var nodeType = reader.NodeType;
                        if ( nodeType == System.Xml.XmlNodeType.EndElement ) break;
                        switch ( nodeType ) {
                            case System.Xml.XmlNodeType.Element: {
                                switch ( reader.LocalName ) {
                                    case "safetyParameterList":
                                        // A repeated safetyParameterList replaces the one read
                                        // before it, and the same holds for standardParameterList;
                                        // only the last of each is kept.
                                        this.SafetyParameterList = new SafetyParameterList();
                                        this.SafetyParameterList.ReadXml(reader);
                                        break;
                                    case "standardParameterList":
                                        this.StandardParameterList = new StandardParameterList();
                                        this.StandardParameterList.ReadXml(reader);
                                        break;
                                    default:
                                        SerializerHelper.UnexpectedElement(reader);
                                        break;
                                }
                                break;
                            }
                            case System.Xml.XmlNodeType.Whitespace:
                            case System.Xml.XmlNodeType.Comment: {
                                break;
                            }
                            default: {
                                SerializerHelper.UnexpectedNodeType(reader);
                                break;
                            }
                        }
                    }
                }
            }
            
            public void WriteXml ( System.Xml.XmlWriter writer ) {
                throw new System.NotSupportedException();
            }
            
        }
        /// <summary>
        /// A menu list carries the userRole and applicationContext attributes as text and holds any
        /// number of top-level menu elements.
        /// </summary>
        [System.CLSCompliant( false )]  
		[System.Runtime.InteropServices.ComVisible( false )]  
        public class MenuList : SXS::IXmlSerializable, IXmlReadable, IXmlWritable
        {
            public string UserRole { get; set; }
            
            public string ApplicationContext { get; set; }
            
            public Menu[] Menus { get; set; }
            
            public System.Xml.Schema.XmlSchema GetSchema() {
                return null;
            }
            
            /// <summary>
            /// Reads one menuList element. Attributes are taken first, then every menu child is
            /// read in turn, and the collected menus are stored once the closing tag is reached.
            /// </summary>
            public void ReadXml ( System.Xml.XmlReader reader ) {
                List<Menu> menus = new List<Menu>();
                SerializerHelper . Expect( reader, System.Xml.XmlNodeType.Element, "menuList" );
                // Taken while the reader is still on the element, before the attribute loop moves
                // it away.
                var isEmpty = reader.IsEmptyElement;
                for ( int index = reader.AttributeCount - 1 ; index >= 0 ; index-- ) {
                    reader.MoveToAttribute( index );
                    switch ( string.Intern( reader.Name ) ) {
                        case "xmlns": { continue; }
                        case "userRole": { UserRole = reader.ReadContentAsString(); break; }
                        case "applicationContext": { ApplicationContext = reader.ReadContentAsString(); break; }
                        default: {
                            if ( (reader.Prefix == "xmlns") ) continue;
                            SerializerHelper.UnexpectedAttribute( reader );
                            break;
                        }
                    } // switch
                }
                if ( ! isEmpty ) {
                    while ( reader.Read() ) {
                        var nodeType = reader.NodeType;
                        if ( nodeType == System.Xml.XmlNodeType.EndElement ) break;
                        switch ( nodeType ) {
                            case System.Xml.XmlNodeType.Element: {
                                switch ( reader.LocalName ) {
                                    case "menu":
                                        // Each menu is read by Menu.ReadXml, which can itself
                                        // recurse into nested menus, so the whole menu tree under
                                        // this list is built during this loop.
                                        Menu menu = new Menu();
                                        menu.ReadXml(reader);
                                        menus.Add(menu);
                                        break;
                                    default:
                                        SerializerHelper.UnexpectedElement(reader);
                                        break;
                                }
                                break;
                            }
                            case System.Xml.XmlNodeType.Whitespace:
                            case System.Xml.XmlNodeType.Comment: {
                                break;
                            }
                            default: {
                                SerializerHelper.UnexpectedNodeType(reader);
                                break;
                            }
                        }
                    }
                }
                // Menus is empty, not null, when the list is self-closing or has no menu children.
                Menus = ( menus . ToArray() );
            }
            
            public void WriteXml ( System.Xml.XmlWriter writer ) {
                throw new System.NotSupportedException();
            }
            
        }
        /// <summary>
        /// Wraps a sequence of menuItem elements. Apart from namespace declarations it takes no
        /// attributes.
        /// </summary>
        [System.CLSCompliant( false )]  
		[System.Runtime.InteropServices.ComVisible( false )]  
        public class MenuItemList : SXS::IXmlSerializable, IXmlReadable, IXmlWritable
        {
            public MenuItem[] MenuItems { get; set; }
            
            public System.Xml.Schema.XmlSchema GetSchema() {
                return null;
            }
            
            /// <summary>
            /// Reads one menuItemList element, adding a MenuItem for each menuItem child in
            /// document order.
            /// </summary>
            public void ReadXml ( System.Xml.XmlReader reader ) {
                List<MenuItem> menuItems = new List<MenuItem>();
                SerializerHelper . Expect( reader, System.Xml.XmlNodeType.Element, "menuItemList" );
                var isEmpty = reader.IsEmptyElement;
                for ( int index = reader.AttributeCount - 1 ; index >= 0 ; index-- ) {
                    reader.MoveToAttribute( index );
                    if ( (string.Intern( reader.Name ) == "xmlns") || (reader.Prefix == "xmlns") ) continue;
                    SerializerHelper.UnexpectedAttribute( reader );
                }
                if ( ! isEmpty ) {
                    while ( reader.Read() ) {
                        var nodeType = reader.NodeType;
                        if ( nodeType == System.Xml.XmlNodeType.EndElement ) break;
                        switch ( nodeType ) {
                            case System.Xml.XmlNodeType.Element: {
                                switch ( reader.LocalName ) {
                                    case "menuItem":
                                        MenuItem menuItem = new MenuItem();
                                        menuItem.ReadXml(reader);
                                        menuItems.Add(menuItem);
                                        break;
                                    default:
                                        SerializerHelper.UnexpectedElement(reader);
                                        break;
                                }
                                break;
                            }
                            case System.Xml.XmlNodeType.Whitespace:
                            case System.Xml.XmlNodeType.Comment: {
                                break;
                            }
                            default: {
                                SerializerHelper.UnexpectedNodeType(reader);
                                break;
                            }
                        }
                    }
                }
                // Two menuItem children give an array of length two; none gives an empty array.
                MenuItems = ( menuItems . ToArray() );
            }
            
            public void WriteXml ( System.Xml.XmlWriter writer ) {
                throw new System.NotSupportedException();
            }
            
        }
        /// <summary>
        /// A leaf element: it is described entirely by its ref and enabled attributes and may
        /// contain no child elements.
        /// </summary>
        [System.CLSCompliant( false )]  
		[System.Runtime.InteropServices.ComVisible( false )]  
        public class MenuItem : SXS::IXmlSerializable, IXmlReadable, IXmlWritable
        {
            public string Ref { get; set; }
            
            public YesNo Enabled { get; set; }
            
            public System.Xml.Schema.XmlSchema GetSchema() {
                return null;
            }
            
            /// <summary>
            /// Reads one menuItem element. Its attributes set both properties, and its content may
            /// hold only whitespace and comments.
            /// </summary>
            public void ReadXml ( System.Xml.XmlReader reader ) {
                SerializerHelper . Expect( reader, System.Xml.XmlNodeType.Element, "menuItem" );
                var isEmpty = reader.IsEmptyElement;
                for ( int index = reader.AttributeCount - 1 ; index >= 0 ; index-- ) {
                    reader.MoveToAttribute( index );
                    switch ( string.Intern( reader.Name ) ) {
                        case "xmlns": { continue; }
                        case "ref": { Ref = reader.ReadContentAsString(); break; }
                        // The enabled text is converted by EnumHelper.ParseYesNo, which decides
                        // what happens with an unknown value. If the attribute is absent, Enabled
                        // keeps its current value.
                        case "enabled": { Enabled = EnumHelper . ParseYesNo ( reader.ReadContentAsString() ); break; }
                        default: {
                            if ( (reader.Prefix == "xmlns") ) continue;
                            SerializerHelper.UnexpectedAttribute( reader );
                            break;
                        }
                    } // switch
                }
                if ( ! isEmpty ) {
                    while ( reader.Read() ) {
                        var nodeType = reader.NodeType;
                        if ( nodeType == System.Xml.XmlNodeType.EndElement ) break;
                        switch ( nodeType ) {
                            case System.Xml.XmlNodeType.Element: {
                                // No child element name is listed here, so every element found
                                // inside a menuItem goes to UnexpectedElement.
                                switch ( reader.LocalName ) {

                                    default:
                                        SerializerHelper.UnexpectedElement(reader);
                                        break;
                                }
                                break;
                            }
                            case System.Xml.XmlNodeType.Whitespace:
                            case System.Xml.XmlNodeType.Comment: {
                                break;
                            }
                            default: {
                                SerializerHelper.UnexpectedNodeType(reader);
                                break;
                            }
                        }
                    }
                }
            }
            
            public void WriteXml ( System.Xml.XmlWriter writer ) {
                throw new System.NotSupportedException();
            }
            
        }
        /// <summary>
        /// Groups one parameter list, one relation list and any number of menu lists. Of these,
        /// only menu lists may repeat and be kept in full.
        /// </summary>
        [System.CLSCompliant( false )]  
		[System.Runtime.InteropServices.ComVisible( false )]  
        public class StandardParameterList : SXS::IXmlSerializable, IXmlReadable, IXmlWritable
        {
            public MenuList[] MenuLists { get; set; }
            
            public ParameterList ParameterList { get; set; }
            
            public MathObjList MathObjList { get; set; }
            
            public System.Xml.Schema.XmlSchema GetSchema() {
                return null;
            }
            
            /// <summary>
            /// Reads one standardParameterList element, which may hold no attributes beyond
            /// namespace declarations. Its children may come in any order.
            /// </summary>
            public void ReadXml ( System.Xml.XmlReader reader ) {
                List<MenuList> menuLists = new List<MenuList>();
                SerializerHelper . Expect( reader, System.Xml.XmlNodeType.Element, "standardParameterList" );
                var isEmpty = reader.IsEmptyElement;
                for ( int index = reader.AttributeCount - 1 ; index >= 0 ; index-- ) {
                    reader.MoveToAttribute( index );
                    if ( (string.Intern( reader.Name ) == "xmlns") || (reader.Prefix == "xmlns") ) continue;
                    SerializerHelper.UnexpectedAttribute( reader );
                }
                if ( ! isEmpty ) {
                    while ( reader.Read() ) {
                        var nodeType = reader.NodeType;
                        if ( nodeType == System.Xml.XmlNodeType.EndElement ) break;
                        switch ( nodeType ) {
                            case System.Xml.XmlNodeType.Element: {
                                switch ( reader.LocalName ) {
                                    case "parameterList":
                                        // A repeated parameterList replaces the earlier one, and
                                        // the same holds for mathObjList, whereas every menuList
                                        // is added to the list below.
                                        this.ParameterList = new ParameterList();
                                        this.ParameterList.ReadXml(reader);
                                        break;
                                    case "mathObjList":
                                        this.MathObjList = new MathObjList();
                                        this.MathObjList.ReadXml(reader);
                                        break;
                                    case "menuList":
                                        MenuList menuList = new MenuList();
                                        menuList.ReadXml(reader);
                                        menuLists.Add(menuList);
                                        break;
                                    default:
                                        SerializerHelper.UnexpectedElement(reader);
                                        break;
                                }
                                break;
                            }
                            case System.Xml.XmlNodeType.Whitespace:
                            case System.Xml.XmlNodeType.Comment: {
                                break;
                            }
                            default: {
                                SerializerHelper.UnexpectedNodeType(reader);
                                break;
                            }
                        }
                    }
                }
                // Stored after the loop, so MenuLists is an empty array when there are no menuList
                // children.
                MenuLists = ( menuLists . ToArray() );
            }
            
            public void WriteXml ( System.Xml.XmlWriter writer ) {
                throw new System.NotSupportedException();
            }
            
        }
        /// <summary>
        /// A plain container: it accepts only parameter children and turns them into the Parameters
        /// array in document order.
        /// </summary>
        [System.CLSCompliant( false )]  
		[System.Runtime.InteropServices.ComVisible( false )]  
        public class ParameterList : SXS::IXmlSerializable, IXmlReadable, IXmlWritable
        {
            public Parameter[] Parameters { get; set; }
            
            public System.Xml.Schema.XmlSchema GetSchema() {
                return null;
            }
            
            /// <summary>
            /// Reads one parameterList element, building a Parameter for each parameter child; any
            /// other child name goes to UnexpectedElement.
            /// </summary>
            public void ReadXml ( System.Xml.XmlReader reader ) {
                List<Parameter> parameters = new List<Parameter>();
                SerializerHelper . Expect( reader, System.Xml.XmlNodeType.Element, "parameterList" );
                var isEmpty = reader.IsEmptyElement;
                for ( int index = reader.AttributeCount - 1 ; index >= 0 ; index-- ) {
                    reader.MoveToAttribute( index );
                    if ( (string.Intern( reader.Name ) == "xmlns") || (reader.Prefix == "xmlns") ) continue;
                    SerializerHelper.UnexpectedAttribute( reader );
                }
                if ( ! isEmpty ) {
                    while ( reader.Read() ) {
                        var nodeType = reader.NodeType;
                        if ( nodeType == System.Xml.XmlNodeType.EndElement ) break;
                        switch ( nodeType ) {
                            case System.Xml.XmlNodeType.Element: {
                                switch ( reader.LocalName ) {
                                    case "parameter":
                                        Parameter parameter = new Parameter();
                                        parameter.ReadXml(reader);
                                        parameters.Add(parameter);
                                        break;
                                    default:
                                        SerializerHelper.UnexpectedElement(reader);
                                        break;
                                }
                                break;
                            }
                            case System.Xml.XmlNodeType.Whitespace:
                            case System.Xml.XmlNodeType.Comment: {
                                break;
                            }
                            default: {
                                SerializerHelper.UnexpectedNodeType(reader);
                                break;
                            }
                        }
                    }
                }
                Parameters = ( parameters . ToArray() );
            }
            
            public void WriteXml ( System.Xml.XmlWriter writer ) {
                throw new System.NotSupportedException();
            }
            
        }
        /// <summary>
        /// Holds the relation1 elements of a standard parameter list. It takes no attributes of its
        /// own, and any other child name goes to UnexpectedElement.
        /// </summary>
        [System.CLSCompliant( false )]  
		[System.Runtime.InteropServices.ComVisible( false )]  
        public class MathObjList : SXS::IXmlSerializable, IXmlReadable, IXmlWritable
        {
            public Relation1[] Relation1s { get; set; }
            
            public System.Xml.Schema.XmlSchema GetSchema() {
                return null;
            }
            
            /// <summary>
            /// Reads one mathObjList element, collecting a Relation1 for each relation1 child and
            /// storing them as Relation1s after the closing tag.
            /// </summary>
            public void ReadXml ( System.Xml.XmlReader reader ) {
                List<Relation1> relations = new List<Relation1>();
                SerializerHelper . Expect( reader, System.Xml.XmlNodeType.Element, "mathObjList" );
                var isEmpty = reader.IsEmptyElement;
                for ( int index = reader.AttributeCount - 1 ; index >= 0 ; index-- ) {
                    reader.MoveToAttribute( index );
                    if ( (string.Intern( reader.Name ) == "xmlns") || (reader.Prefix == "xmlns") ) continue;
                    SerializerHelper.UnexpectedAttribute( reader );
                }
                if ( ! isEmpty ) {
                    while ( reader.Read() ) {
                        var nodeType = reader.NodeType;
                        if ( nodeType == System.Xml.XmlNodeType.EndElement ) break;
                        switch ( nodeType ) {
                            case System.Xml.XmlNodeType.Element: {
                                switch ( reader.LocalName ) {
                                    case "relation1":
                                        Relation1 relation = new Relation1();
                                        relation.ReadXml(reader);
                                        relations.Add(relation);
                                        break;
                                    default:
                                        SerializerHelper.UnexpectedElement(reader);
                                        break;
                                }
                                break;
                            }
                            case System.Xml.XmlNodeType.Whitespace:
                            case System.Xml.XmlNodeType.Comment: {
                                break;
                            }
                            default: {
                                SerializerHelper.UnexpectedNodeType(reader);
                                break;
                            }
                        }
                    }
                }
                // Empty, not null, for a self-closing mathObjList.
                Relation1s = ( relations . ToArray() );
            }
            
            public void WriteXml ( System.Xml.XmlWriter writer ) {
                throw new System.NotSupportedException();
            }
            
        }
        /// <summary>
        /// Holds a unit label's optional language tag and its text. Unlike the other classes it has
        /// no child loop and takes its value straight from the element content.
        /// </summary>
        [System.CLSCompliant( false )]  
		[System.Runtime.InteropServices.ComVisible( false )]  
        public class UnitLabel : SXS::IXmlSerializable, IXmlReadable, IXmlWritable
        {
            public string XmlLanguage { get; set; }
            
            public string Value { get; set; }
            
            public System.Xml.Schema.XmlSchema GetSchema() {
                return null;
            }
            
            /// <summary>
            /// Reads one unitLabel element: the language attribute first, then the element's text.
            /// </summary>
            public void ReadXml ( System.Xml.XmlReader reader ) {
                SerializerHelper . Expect( reader, System.Xml.XmlNodeType.Element, "unitLabel" );
                // No IsEmptyElement capture or read loop is used here; ReadString below covers the
                // element's content on its own.
                for ( int index = reader.AttributeCount - 1 ; index >= 0 ; index-- ) {
                    reader.MoveToAttribute( index );
                    switch ( string.Intern( reader.Name ) ) {
                        case "xmlns": { continue; }
                        // Matched by its full name including the reserved xml prefix, so the
                        // language tag lands in XmlLanguage instead of going to
                        // UnexpectedAttribute.
                        case "xml:lang": { XmlLanguage = reader.ReadContentAsString(); break; }
                        default: {
                            if ( (reader.Prefix == "xmlns") ) continue;
                            SerializerHelper.UnexpectedAttribute( reader );
                            break;
                        }
                    } // switch
                }
                // ReadString returns the text content and, for a non-empty element, stops on the
                // closing tag, so the enclosing parameter loop can continue with its next Read.
                Value = reader.ReadString();
            }
            
            public void WriteXml ( System.Xml.XmlWriter writer ) {
                throw new System.NotSupportedException();
            }
            
        }
        /// <summary>
        /// The richest node: uniqueID, enabled and access come from attributes. Labels, helps, unit
        /// labels, constants, enumerations and ranges may repeat, and a single edit element may
        /// appear.
        /// </summary>
        [System.CLSCompliant( false )]  
		[System.Runtime.InteropServices.ComVisible( false )]  
        public class Parameter : SXS::IXmlSerializable, IXmlReadable, IXmlWritable
        {
            public string UniqueId { get; set; }
            
            public YesNo Enabled { get; set; }
            
            public Label[] Labels { get; set; }
            
            public Help[] Helps { get; set; }
            
            public Access Access { get; set; }
            
            public UnitLabel[] UnitLabels { get; set; }
            
            public Const[] Consts { get; set; }
            
            public Edit Edit { get; set; }
            
            public Enumeration[] Enumerations { get; set; }
            
            public Range[] Ranges { get; set; }
            
            public System.Xml.Schema.XmlSchema GetSchema() {
                return null;
            }
            
            /// <summary>
            /// Reads one parameter element. Six lists collect the repeatable children and become
            /// arrays only after the loop, so each of the six arrays is empty rather than null when
            /// its child is missing.
            /// </summary>
            public void ReadXml ( System.Xml.XmlReader reader ) {
                List<Help> helps = new List<Help>();
                List<Label> labels = new List<Label>();
                List<UnitLabel> unitLabels = new List<UnitLabel>();
                List<Const> consts = new List<Const>();
                List<Enumeration> enumerations = new List<Enumeration>();
                List<Range> ranges = new List<Range>();
                SerializerHelper . Expect( reader, System.Xml.XmlNodeType.Element, "parameter" );
                var isEmpty = reader.IsEmptyElement;
                for ( int index = reader.AttributeCount - 1 ; index >= 0 ; index-- ) {
                    reader.MoveToAttribute( index );
                    switch ( string.Intern( reader.Name ) ) {
                        case "xmlns": { continue; }
                        case "uniqueID": { UniqueId = reader.ReadContentAsString(); break; }
                        case "enabled": { Enabled = EnumHelper . ParseYesNo ( reader.ReadContentAsString() ); break; }
                        // The access text is handed unchanged to EnumHelper.ParseAccess, which
                        // decides the resulting value.
                        case "access": { Access = EnumHelper . ParseAccess ( reader.ReadContentAsString() ); break; }
                        default: {
                            if ( (reader.Prefix == "xmlns") ) continue;
                            SerializerHelper.UnexpectedAttribute( reader );
                            break;
                        }
                    } // switch
                }
                if ( ! isEmpty ) {
                    while ( reader.Read() ) {
                        var nodeType = reader.NodeType;
                        if ( nodeType == System.Xml.XmlNodeType.EndElement ) break;
                        switch ( nodeType ) {
                            case System.Xml.XmlNodeType.Element: {
                                switch ( reader.LocalName ) {
                                    // The repeatable children may come in any order and may be
                                    // interleaved. For example, label, help, label gives Labels of
                                    // length two and Helps of length one, each in document order.
                                    case "help":
                                        Help help = new Help();
                                        help.ReadXml(reader);
                                        helps.Add(help);
                                        break;
                                    case "label":
                                        Label label = new Label();
                                        label.ReadXml(reader);
                                        labels.Add(label);
                                        break;
                                    case "unitLabel":
                                        UnitLabel unitLabel = new UnitLabel();
                                        unitLabel.ReadXml(reader);
                                        unitLabels.Add(unitLabel);
                                        break;
                                    case "enumeration":
                                        Enumeration enumeration = new Enumeration();
                                        enumeration.ReadXml(reader);
                                        enumerations.Add(enumeration);
                                        break;
                                    case "range":
                                        Range range = new Range();
                                        range.ReadXml(reader);
                                        ranges.Add(range);
                                        break;
                                    case "const":
                                        Const constant = new Const();
                                        constant.ReadXml(reader);
                                        consts.Add(constant);
                                        break;
                                    case "edit":
                                        // Edit is single-valued: a later edit element replaces an
                                        // earlier one.
                                        this.Edit = new Edit();
                                        this.Edit.ReadXml(reader);
                                        break;
                                    default:
                                        SerializerHelper.UnexpectedElement(reader);
                                        break;
                                }
                                break;
                            }
                            case System.Xml.XmlNodeType.Whitespace:
                            case System.Xml.XmlNodeType.Comment: {
                                break;
                            }
                            default: {
                                SerializerHelper.UnexpectedNodeType(reader);
                                break;
                            }
                        }
                    }
                }
                // All six assignments also run on the self-closing path, replacing whatever arrays
                // the object held before.
                Helps = ( helps . ToArray() );
                Labels = ( labels . ToArray() );
                UnitLabels = ( unitLabels . ToArray() );
                Consts = ( consts . ToArray() );
                Enumerations = ( enumerations . ToArray() );
                Ranges = ( ranges . ToArray() );
            }
            
            public void WriteXml ( System.Xml.XmlWriter writer ) {
                throw new System.NotSupportedException();
            }
            
        }
        /// <summary>
        /// Reads a relation1 element. Its uniqueID, a and b attributes are kept as text, and its
        /// name attribute is converted to a Name value. Help and label children are accepted inside
        /// it.
        /// </summary>
        [System.CLSCompliant( false )]  
		[System.Runtime.InteropServices.ComVisible( false )]  
        public class Relation1 : SXS::IXmlSerializable, IXmlReadable, IXmlWritable
        {
            public string UniqueId { get; set; }
            
            public string A { get; set; }
            
            public Name Name { get; set; }
            
            public string B { get; set; }
            
            public System.Xml.Schema.XmlSchema GetSchema() {
                return null;
            }
            
            /// <summary>
            /// Reads one relation1 element. All four values come from attributes, and the child
            /// loop walks any help and label elements through to the closing tag.
            /// </summary>
            public void ReadXml ( System.Xml.XmlReader reader ) {
                List<Help> helps = new List<Help>();
                List<Label> labels = new List<Label>();
                SerializerHelper . Expect( reader, System.Xml.XmlNodeType.Element, "relation1" );
                var isEmpty = reader.IsEmptyElement;
                for ( int index = reader.AttributeCount - 1 ; index >= 0 ; index-- ) {
                    reader.MoveToAttribute( index );
                    switch ( string.Intern( reader.Name ) ) {
                        case "xmlns": { continue; }
                        case "uniqueID": { UniqueId = reader.ReadContentAsString(); break; }
                        case "a": { A = reader.ReadContentAsString(); break; }
                        // Converted by EnumHelper.ParseName; the other three attributes are kept
                        // as raw text.
                        case "name": { Name = EnumHelper . ParseName ( reader.ReadContentAsString() ); break; }
                        case "b": { B = reader.ReadContentAsString(); break; }
                        default: {
                            if ( (reader.Prefix == "xmlns") ) continue;
                            SerializerHelper.UnexpectedAttribute( reader );
                            break;
                        }
                    } // switch
                }
                // Each help and label child is read in full here, so the reader stays in step with
                // the element's content up to its closing tag.
                if ( ! isEmpty ) {
                    while ( reader.Read() ) {
                        var nodeType = reader.NodeType;
                        if ( nodeType == System.Xml.XmlNodeType.EndElement ) break;
                        switch ( nodeType ) {
                            case System.Xml.XmlNodeType.Element: {
                                switch ( reader.LocalName ) {
                                    case "help":
                                        Help help = new Help();
                                        help.ReadXml(reader);
                                        helps.Add(help);
                                        break;
                                    case "label":
                                        Label label = new Label();
                                        label.ReadXml(reader);
                                        labels.Add(label);
                                        break;
                                    default:
                                        SerializerHelper.UnexpectedElement(reader);
                                        break;
                                }
                                break;
                            }
                            case System.Xml.XmlNodeType.Whitespace:
                            case System.Xml.XmlNodeType.Comment: {
                                break;
                            }
                            default: {
                                SerializerHelper.UnexpectedNodeType(reader);
                                break;
                            }
                        }
                    }
                }
            }
            
            public void WriteXml ( System.Xml.XmlWriter writer ) {
                throw new System.NotSupportedException();
            }
            
        }
        /// <summary>
        /// A menu can nest further menu elements to any depth, each read by a fresh Menu through
        /// the same reader. A menu may also hold one menuItemList with its items.
        /// </summary>
        [System.CLSCompliant( false )]  
		[System.Runtime.InteropServices.ComVisible( false )]  
        public class Menu : SXS::IXmlSerializable, IXmlReadable, IXmlWritable
        {
            public string UniqueId { get; set; }
            
            public YesNo Enabled { get; set; }
            
            public Label[] Labels { get; set; }
            
            public Help[] Helps { get; set; }
            
            public Menu[] Menus { get; set; }
            
            public MenuItemList MenuItemList { get; set; }
            
            public System.Xml.Schema.XmlSchema GetSchema() {
                return null;
            }
            
            /// <summary>
            /// Reads one menu element. Three lists collect its labels, helps and submenus, and each
            /// becomes an array after the loop, empty when the menu has none.
            /// </summary>
            public void ReadXml ( System.Xml.XmlReader reader ) {
                List<Help> helps = new List<Help>();
                List<Label> labels = new List<Label>();
                List<Menu> menus = new List<Menu>();
                SerializerHelper . Expect( reader, System.Xml.XmlNodeType.Element, "menu" );
                var isEmpty = reader.IsEmptyElement;
                for ( int index = reader.AttributeCount - 1 ; index >= 0 ; index-- ) {
                    reader.MoveToAttribute( index );
                    switch ( string.Intern( reader.Name ) ) {
                        case "xmlns": { continue; }
                        case "uniqueID": { UniqueId = reader.ReadContentAsString(); break; }
                        // If enabled is absent, Enabled keeps its current value; otherwise the
                        // text is converted by EnumHelper.ParseYesNo.
                        case "enabled": { Enabled = EnumHelper . ParseYesNo ( reader.ReadContentAsString() ); break; }
                        default: {
                            if ( (reader.Prefix == "xmlns") ) continue;
                            SerializerHelper.UnexpectedAttribute( reader );
                            break;
                        }
                    } // switch
                }
                if ( ! isEmpty ) {
                    while ( reader.Read() ) {
                        var nodeType = reader.NodeType;
                        if ( nodeType == System.Xml.XmlNodeType.EndElement ) break;
                        switch ( nodeType ) {
                            case System.Xml.XmlNodeType.Element: {
                                switch ( reader.LocalName ) {
                                    case "help":
                                        Help help = new Help();
                                        help.ReadXml(reader);
                                        helps.Add(help);
                                        break;
                                    case "label":
                                        Label label = new Label();
                                        label.ReadXml(reader);
                                        labels.Add(label);
                                        break;
                                    case "menu":
                                        // Recursion: the inner call consumes the whole submenu,
                                        // with its own submenus, before this loop reads again. A
                                        // menu nested three levels below this one adds three
                                        // ReadXml calls to the stack.
                                        Menu menu = new Menu();
                                        menu.ReadXml(reader);
                                        menus.Add(menu);
                                        break;
                                    case "menuItemList":
                                        // Only one menuItemList is kept per menu; a second one
                                        // replaces the first.
                                        this.MenuItemList = new MenuItemList();
                                        this.MenuItemList.ReadXml(reader);
                                        break;
                                    default:
                                        SerializerHelper.UnexpectedElement(reader);
                                        break;
                                }
                                break;
                            }
                            case System.Xml.XmlNodeType.Whitespace:
                            case System.Xml.XmlNodeType.Comment: {
                                break;
                            }
                            default: {
                                SerializerHelper.UnexpectedNodeType(reader);
                                break;
                            }
                        }
                    }
                }
                Helps = ( helps . ToArray() );
                Labels = ( labels . ToArray() );
                // Submenus keep their document order, so Menus[0] is the first menu child written
                // inside this menu.
                Menus = ( menus . ToArray() );
            }
            
            public void WriteXml ( System.Xml.XmlWriter writer ) {
                throw new System.NotSupportedException();
            }
            
        }
    }
}
