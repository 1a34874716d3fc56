/*
 * Holds one DS230 error unit: a name, a family name, standard and software versions, a Variablen
 * collection and an ErrorList, and moves them to and from XML. LoadXml clears the four text
 * attributes and reads them from the node. It then checks them in CheckAttributes against
 * eParentFamilyType, and only then loads the "Variablen" and "ErrorList" children. Because
 * eParentFamilyType controls both the casing of the name and the checks, it must be set before
 * LoadXml. GetXml writes the attributes and both children under a "Unit" element. Its ErrorLogging
 * overload writes only the error list.
 */
using System;
using System.Linq;
using System.Xml;

using melleria.Os32PlugIns.Wrapper;


namespace melleria.Os32PlugIns.Monitor
{
    /// <summary>
    /// C# Version
    /// </summary>
    public class MonitorDS230ErrorUnit : MonitorUnit
    {
        /// <summary>
        /// Always upper-cased on read, while GetXml writes _Name as stored, so a name loaded for a
        /// Single family keeps its original case in XML.
        /// </summary>
        public string Name {
            get
            {
                return _Name.ToUpper();
            }
        }

        public string FamilyName {
            get
            {
                return _FamilyName.ToUpper();
            }
        }

        public string StandardVersion {
            get
            {
                return _StandardVersion;
            }
        }

        public string SoftwareVersion {
            get
            {
                return _SoftwareVersion;
            }
        }

        public Variablen Variablen {
            get
            {
                return _Variablen;
            }
        }
        
        public ErrorList ErrorList{
            get
            {
                return _ErrorList;
            }
        }

        public object Parent
        {
            get
            {
                return _Parent;
            }
        }

        /// <summary>
        /// Defaults to Sonder. Setting it after LoadXml has no effect on data already loaded.
        /// </summary>
        public eMonitorFamilyType eParentFamilyType
        {
            get
            {
                return _eParentFamilyType;
            }
            set
            {
                _eParentFamilyType = value;
            }
        }

        /// <summary>
        /// Delegates to the Variablen collection, which Init creates in every constructor.
        /// </summary>
        public Os32FileWrapper FileWrapper
        {
          get
          {
            return _Variablen.FileWrapper;
          } 
        }


        public void SetFileWrapper(ref Os32FileWrapper Source)
        {
          _Variablen.SetFileWrapper(ref Source);
        }

        #region "Private Methoden"
        private string _Name = "MonitorDS230ErrorUnit";
        private string _FamilyName = "DS230";
        private string _StandardVersion = "STANDARD";
        private string _SoftwareVersion = "STANDARD";
        private Variablen _Variablen = null;
        /// <summary>
        /// Created once with the unit. Clone shares this object between the original and the copy.
        /// </summary>
        private ErrorList _ErrorList = new ErrorList();
        private object _Parent = null;
        private eMonitorFamilyType _eParentFamilyType = eMonitorFamilyType.Sonder;
        #endregion
        
        #region "Constructer / Destructer"
        /// <summary>
        /// Uses 30 as the NumberOf passed to the Variablen constructor.
        /// </summary>
        public MonitorDS230ErrorUnit()
        {
          Init("MonitorDS230ErrorUnit", 30, null);
        }

        public MonitorDS230ErrorUnit(object Parent)
        {
          Init("MonitorDS230ErrorUnit", 30, Parent);
        }

        public MonitorDS230ErrorUnit(int NumberOf, object Parent)
        {
          Init("MonitorDS230ErrorUnit", NumberOf, Parent);
        }

        public MonitorDS230ErrorUnit(string Name, object Parent)
        {
          Init(Name, 30, Parent);
        }

        public MonitorDS230ErrorUnit(string Name, int NumberOf, object Parent)
        {
          Init(Name, NumberOf, Parent);
        }

        /// <summary>
        /// Every constructor ends here. Field initializers run first, so the Name argument replaces
        /// the default name, and the new Variablen is given this unit as its owner.
        /// </summary>
        private void Init(string Name, int NumberOf, object Parent)
        {
          _Parent = Parent;
          _Name = Name;
          _Variablen = new Variablen(NumberOf, this);
        }
        #endregion

        #region "Clone"
        /// <summary>
        /// Returns a new MonitorDS230ErrorUnit with the names and versions of this one, its error
        /// list (the same object) and a copy of its variables, attached to the new unit.
        /// </summary>
        public object Clone()
        {
            // MemberwiseClone copies field references, so the copy shares _ErrorList and _Parent.
            // Only the Variablen collection is replaced with a copy, and that copy is re-parented
            // to the new unit.
            MonitorDS230ErrorUnit NewUnit = (MonitorDS230ErrorUnit)MemberwiseClone();
            Variablen NewVariablen = new Variablen(_Variablen);
            NewVariablen.Parent = NewUnit;
            NewUnit._Variablen = NewVariablen;

            return NewUnit;
        }
        #endregion

        #region "Xml"
        /// <summary>
        /// Returns false for a null node, failed attribute checks, or a child that fails to load.
        /// It stops at the first failure, and anything read before that point stays in place.
        /// </summary>
        public bool LoadXml(XmlNode XmlRoot)
        {
            if (XmlRoot == null)
            {
                return false;
            }

            // Attribute lesen
            _SoftwareVersion = "";
            _StandardVersion = "";
            _FamilyName = "";
            _Name = "";
            // The fields were cleared just above, so an attribute missing from the node leaves an
            // empty string, which fails CheckAttributes. Unknown attribute names are ignored.
            foreach (XmlAttribute Attribut in XmlRoot.Attributes)
            {
                switch (Attribut.Name)
                {
                    case "Name":
                        // Single families keep the name's case; Standard, Sonder and UnKnown
                        // families store it upper-cased.
                        if (_eParentFamilyType == eMonitorFamilyType.Single)
                        {
                          _Name = Attribut.InnerText;
                        }
                        else
                        {
                          _Name = Attribut.InnerText.ToUpper();
                        }
                        break;

                    case "FamilyName":
                        _FamilyName = Attribut.InnerText.ToUpper();
                        break;

                    case "StandardVersion":
                        _StandardVersion = Attribut.InnerText;
                        break;

                    case "SoftwareVersion":
                        _SoftwareVersion = Attribut.InnerText;
                        break;
                }
            }

            // Attribute validieren
            if(!CheckAttributes()){
              return false;
            }

            // Children load in document order, and child names other than these two are ignored.
            foreach (XmlNode Knoten in XmlRoot.ChildNodes)
            {
                switch (Knoten.Name)
                {
                    case "Variablen":
                        if (!_Variablen.LoadXml(Knoten))
                        {
                            return false;
                        }
                        break;

                    case "ErrorList" :
                        if(!_ErrorList.LoadXml(Knoten))
                        {
                            return false;
                        }
                        break;
                }
            }

            return true;
        }

        /// <summary>
        /// The checks run in order: all four values must be non-empty, and a Single family stops
        /// there. Any other type needs a StandardVersion of at least five characters. It also needs
        /// a FamilyName equal to those five characters upper-cased plus "_ERROR".
        /// </summary>
        private bool CheckAttributes()
        {
          if (String.IsNullOrEmpty(_Name))  
          {
            return false;
          } 

          if (String.IsNullOrEmpty(_FamilyName)) 
          {
            return false;
          } 

          if (String.IsNullOrEmpty(_StandardVersion)) 
          {
            return false;
          } 

          if (String.IsNullOrEmpty(_SoftwareVersion)) 
          {
            return false;
          } 

          if ( _eParentFamilyType == eMonitorFamilyType.Single ) 
          {
            return true;
          } 

          if (_StandardVersion.Length < 5)
          {
            return false;
          }

          // Example: StandardVersion "ds230xy" gives "ds230", so FamilyName must be "DS230_ERROR".
          // FamilyName was already upper-cased during loading.
          string SubString = _StandardVersion.Substring(0,5);
          if (!_FamilyName.Equals(SubString.ToUpper() + "_ERROR")) 
          {
            return false;
          } 

          // Only Standard families also require Name to equal SoftwareVersion upper-cased. For
          // example, SoftwareVersion "v12" needs Name "V12". Sonder and UnKnown skip this check.
          if (_eParentFamilyType == eMonitorFamilyType.Standard)
          {
            if (!_Name.Equals(_SoftwareVersion.ToUpper())) 
            {
              return false;
            } 
          }

          return true;
        }

        /// <summary>
        /// Returns null for a null document. Otherwise it returns a "Unit" element whose four
        /// attributes come from the stored fields. ErrorList is appended before Variablen, and a
        /// child is left out when its own GetXml returns null.
        /// </summary>
        public XmlNode GetXml(XmlDocument XmlDoc)
        {
            if (XmlDoc == null)
            {
                return null;
            }

            // Basis Node von Gerät
            XmlNode DataNode = XmlDoc.CreateElement("Unit");

            // Attribute setzen
            DataNode.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, "StandardVersion", _StandardVersion));
            DataNode.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, "SoftwareVersion", _SoftwareVersion));
            DataNode.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, "FamilyName", _FamilyName));
            DataNode.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, "Name", _Name));
            
            // ErrorList anfügen
            XmlNode NewNode = _ErrorList.GetXml(XmlDoc);
            if (NewNode !=null)
            {
              DataNode.AppendChild(NewNode);
            }
    
            // Variablen anfügen
            NewNode = _Variablen.GetXml(XmlDoc);
            if (NewNode != null)
            {
                DataNode.AppendChild(NewNode);
            }

            return DataNode;
        }

        /// <summary>
        /// Creates an XML Node containing the ErrorData of a DS230
        /// </summary>
        /// <param name="XmlDoc"></param>
        /// <param name="ErrorLogging"></param>
        /// <returns></returns>
        public XmlNode GetXml(XmlDocument XmlDoc, bool ErrorLogging)
        {
            if (XmlDoc == null)
            {
                return null;
            }
            // When ErrorLogging is false, this falls back to the full "Unit" node. When it is
            // true, it returns an "ErrorData" element holding only the error list's logging XML,
            // with no attributes and no variables.
            if (!ErrorLogging)
            {
                return GetXml(XmlDoc);
            }

            // Basis Node von Gerät
            XmlNode DataNode = XmlDoc.CreateElement("ErrorData");
    
            // ErrorList anfügen
            XmlNode NewNode;
            // ErrorData stays empty when the error list returns null.
            if ((NewNode = _ErrorList.GetXml(XmlDoc, ErrorLogging)) !=null)
            {
              DataNode.AppendChild(NewNode);
            }
    
            return DataNode;
        }
  
        /// <summary>
        /// Creates the attribute through the given document and sets its text, but does not attach
        /// it; each caller appends it to a node.
        /// </summary>
        private XmlAttribute ErzeugeXmlAttribute(XmlDocument XmlDoc, string Name, string Value)
        {
            XmlAttribute NewAttribut = XmlDoc.CreateAttribute(Name);
            NewAttribut.InnerText = Value;
            return NewAttribut;
        }
        #endregion

        /// <summary>
        /// Compare two Units
        /// </summary>
        /// <param name="other">Unit to compare</param>
        /// <returns>true equals false differ</returns>
        public bool Equals(MonitorUnitBase other)
        {
            // Name and FamilyName play no part in the comparison. A missing other unit, or a
            // standard version on either side that is shorter than five characters, gives false.
            if (other == null)
            {
                return false;
            }
       
            if (string.IsNullOrEmpty(_StandardVersion))
            {
                return false;
            }

            if (_StandardVersion.Length < 5)
            {
                return false;
            }

            if (string.IsNullOrEmpty(other.StandardVersion))
            {
                return false;
            }

            if (other.StandardVersion.Length < 5)
            {
                return false;
            }

            // The five-character prefixes are compared case-sensitively, unlike CheckAttributes.
            // For example, "DS230A" and "DS230B" match, but "ds230A" and "DS230A" do not.
            string subthis = _StandardVersion.Substring(0, 5);
            string subother = other.StandardVersion.Substring(0, 5);
            if (!subthis.Equals(subother))
            {
                return false;
            }

            // The software versions must also match exactly, including case.
            return _SoftwareVersion.Equals(other.SoftwareVersion);

        }


    }
}
