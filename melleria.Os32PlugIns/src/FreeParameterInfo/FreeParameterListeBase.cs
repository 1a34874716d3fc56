/*
 * Holds a named parameter list made of menus and moves it to and from an XML file. Load walks from
 * the document element down through Unit, FreeParameters, ParameterList and Menus, then hands the
 * Menus node to the menu collection. Save rebuilds the same path under an Os60 root, with the
 * unit's firmware and family as attributes, and writes it over an existing file. Safety state is
 * kept here and forwarded to the menus; UpdateIsSafety decides whether later safety messages take
 * effect. Load and Save share one XmlDocument, which Save empties before writing.
 */
using System;
using System.IO;
using System.Xml;
using melleria.Messaging;
using System.Xml.Schema;

namespace melleria.Os32PlugIns.FreeParameterInfo
{
    public class FreeParameterListeBase
    {

        private String mName;
        private Object mParent;
        private FreeParameterMenuesBase mMenues;

        public String Name
        {
            get
            {
                return mName;
            }
            set
            {
                mName = value;
            }
        }

        public Object Parent
        {
            get
            {
                return mParent;
            }
        }

        public FreeParameterMenuesBase Menues
        {
            get
            {
                return mMenues;
            }
        }



        /// <summary>
        /// An empty menu collection gives false without asking the menus; the two-argument overload
        /// always asks them.
        /// </summary>
        public bool Exist(string Menuname)
        {
            if (mMenues.Count == 0)
            {
                return false;
            }
            return mMenues.Exist(Menuname);
        }
        public bool Exist(string Menuname, string Parametername)
        {
            return mMenues.Exist(Menuname, Parametername);
        }

        public bool IsEmpty
        {
            get
            {
                return (mMenues.Count == 0);
            }
        }


        eSafetyUnitStates _SafetyUnitStates = eSafetyUnitStates.StateProgramming;
        bool _IsSafety = false;

        XmlDocument _xmlDoc = new XmlDocument();

        FileInfo _FileInformation = null;
        public event EventHandler FileInformationChanged = null;


        /// <summary>
        /// Without a name, the list is named after its runtime type.
        /// </summary>
        public FreeParameterListeBase()
        {
            InitData(GetType().Name, null);
        }
        public FreeParameterListeBase(String Name, Object Parent)
        {

            try
            {
                InitData(Name, Parent);
            }
            catch (Exception ex)
            {
                string mn = ex.Message;
            }
        }

        /// <summary>
        /// Creates a new, empty menu collection named "Menues" with this list as its parent.
        /// </summary>
        private void InitData(String Name, Object Parent)
        {
            mName = Name;
            mParent = Parent;
            mMenues = new FreeParameterMenuesBase("Menues", this);

        }

        public void Clear()
        {
            mMenues.Clear();
        }

        public bool Init()
        {
            return true;
        }
        public bool Init(String Text, Action<String> GuiUpdate)
        {
            return true;
        }

        /// <summary>
        /// Writes a title line, a header line, the menu rows and a closing blank line; the rows are
        /// joined with ";" when Delimeter is empty, otherwise with Delimeter.
        /// </summary>
        public String GetCvsFormat(String Delimeter)
        {
            String cvstext = String.Empty;
            String semicolon = ";";
            if (Delimeter.Length > 0)
            {
                semicolon = Delimeter;
            }
            cvstext += "BasisParameterList\n";
            cvstext += "MenuName" + Delimeter;
            cvstext += "Name" + Delimeter;
            cvstext += "Code" + Delimeter;
            cvstext += "Value" + Delimeter;
            cvstext += "Minimum" + Delimeter;
            cvstext += "Maximum\n";
            cvstext += mMenues.GetCvsFormat(semicolon);
            cvstext += "\n";
            return cvstext;
        }

        public eSafetyUnitStates SafetyUnitStates
        {
            get
            {
                return _SafetyUnitStates;
            }
        }
        /// <summary>
        /// The stored state follows the message only while IsSafety is true; otherwise it is reset
        /// to StateProgramming. The menus receive the message in both cases.
        /// </summary>
        public void UpdateUnitSafetyInformation(SafetyUnitInformationMessage Msg)
        {
            if (_IsSafety == false)
            {
                _SafetyUnitStates = eSafetyUnitStates.StateProgramming;
            }
            else
            {
                _SafetyUnitStates = Msg.State;
            }
            mMenues.UpdateUnitSafetyInformation(Msg);
        }

        public bool IsSafety
        {
            get
            {
                return _IsSafety;
            }
        }
        /// <summary>
        /// Pushes the flag to the menus; SafetyUnitStates keeps its value until the next safety
        /// message.
        /// </summary>
        public void UpdateIsSafety(Boolean IsSafety)
        {
            _IsSafety = IsSafety;
            mMenues.UpdateIsSafety(_IsSafety);
        }


        #region Loading Saving


        public FileInfo FileInformation
        {
            get
            {
                return _FileInformation;
            }
        }
        /// <summary>
        /// The field is set before the event fires, so handlers already read the new file.
        /// </summary>
        private void OnFileInformationChanged(FileInfo NewInfo)
        {
            _FileInformation = NewInfo;
            if (FileInformationChanged != null)
            {
                FileInformationChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// A null or missing file, or any read or parse exception, gives the menus their standard
        /// list and returns false. A missing Unit, FreeParameters, ParameterList or Menus element
        /// also returns false but leaves the menus as they were. FileInformation is updated before
        /// reading, so it names the file even when loading fails.
        /// </summary>
        public bool Load(FileInfo FileInformation)
        {
            if (FileInformation == null)
            {
                mMenues.MakeStandardList();
                return false;
            }
            if (FileInformation.Exists == false)
            {

                mMenues.MakeStandardList();
                return false;
            }
            OnFileInformationChanged(FileInformation);
            try
            {
                _xmlDoc.Load(FileInformation.FullName);
                XmlNode root = _xmlDoc.DocumentElement;
                // The XmlNode indexer returns the first child element with that name, or null.
                XmlNode unitNode = root["Unit"];
                if (unitNode == null)
                {
                    return false;
                }
                XmlNode freeParaNode = unitNode["FreeParameters"];
                if (freeParaNode == null)
                {
                    return false;
                }
                XmlNode BasisParaListNode = freeParaNode["ParameterList"];
                if (BasisParaListNode == null)
                {
                    return false;
                }
                XmlNode MenuesNode = BasisParaListNode["Menus"];
                
                if (MenuesNode == null)
                {
                    return false;
                }
                return mMenues.ReadXml(MenuesNode);
            }
            catch (Exception)
            {
                mMenues.MakeStandardList();
                return false;
            }

        }
        /// <summary>
        /// Needs an existing file and a non-null identifier, otherwise it returns false; exceptions
        /// from writing the file are not caught here.
        /// </summary>
        public bool Save(FileInfo FileInformation, UnitIdentifier Identifier)
        {
            if (FileInformation == null)
            {
                return false;
            }
            if (FileInformation.Exists == false)
            {
                return false;
            }

            if (Identifier == null)
            {
                return false;
            }
            XmlDeclaration xmldecl = _xmlDoc.CreateXmlDeclaration("1.0", "utf-8", "yes");
            XmlNode root = _xmlDoc.CreateElement("Os60");
            XmlNode unitNode = _xmlDoc.CreateElement("Unit");
            unitNode.Attributes.Append(ErzeugeXmlAttribute(_xmlDoc, "Name", Identifier.Firmware));
            unitNode.Attributes.Append(ErzeugeXmlAttribute(_xmlDoc, "Family", Identifier.Family));

            // Menus are written under FreeParameters, where Load reads them from.
            XmlNode basisNode = _xmlDoc.CreateElement("FreeParameters");
            XmlNode basisParaListNode = _xmlDoc.CreateElement("ParameterList");


            // When the menus return no node, an empty ParameterList is written.
            XmlNode menues = mMenues.WriteXml(_xmlDoc);
            if (menues != null)
            {
                basisParaListNode.AppendChild(menues);
            }
            basisNode.AppendChild(basisParaListNode);
            unitNode.AppendChild(basisNode);
            root.AppendChild(unitNode);

            // RemoveAll drops whatever Load read; the new nodes were created by _xmlDoc but not
            // yet attached, so they survive and are appended afterwards, and the declaration goes
            // before the root so it heads the file.
            _xmlDoc.RemoveAll();
            _xmlDoc.AppendChild(root);
            _xmlDoc.InsertBefore(xmldecl, root);
            _xmlDoc.Save(FileInformation.FullName);

            return true;

        }

        /// <summary>
        /// The attribute is created by the document it will be appended into, as XmlDocument
        /// requires.
        /// </summary>
        private XmlAttribute ErzeugeXmlAttribute(XmlDocument XmlDoc, string Name, string Value)
        {
            XmlAttribute newAttribut = XmlDoc.CreateAttribute(Name);
            newAttribut.InnerText = Value;
            return newAttribut;
        }

        #endregion
    }
}
