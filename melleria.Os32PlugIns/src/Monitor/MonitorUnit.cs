/*
 * Models one monitored unit in two parallel forms: MonitorUnitBase with a VariablenBase
 * collection, and MonitorUnit with a Variablen collection that also carries a file wrapper. Each
 * keeps a name, family name, standard version and software version. Each reads these from and
 * writes them to a "Unit" XML element whose "Variablen" child is handled by the variable
 * collection, and validates them by the parent family type. That family type must be set before
 * LoadXml, because it decides how Name is stored and which checks apply. Equality compares the
 * first five characters of StandardVersion and the exact SoftwareVersion.
 */
using melleria.Os32PlugIns.Wrapper;
using System;
using System.Linq;
using System.Xml;

namespace melleria.Os32PlugIns.Monitor
{
    /// <summary>
    /// Unit form whose Clone is a shallow MemberwiseClone and whose Update can also copy names and
    /// versions from another unit.
    /// </summary>
    public class MonitorUnitBase :
        IEquatable<MonitorUnitBase>,
        ICloneable
    {
        /// <summary>
        /// A Single parent gets the stored name as read; for any other family type the name is
        /// derived, e.g. SoftwareVersion "ab12" gives "AB12", whatever the Name attribute said.
        /// </summary>
        public string Name
        {
            get
            {
                switch (_eParentFamilyType)
                {
                    case eMonitorFamilyType.Single:
                        return _Name;

                    default:
                        return _SoftwareVersion.ToUpper();
                }
            }
        }

        public string FamilyName
        {
            get { return _FamilyName.ToUpper(); }
        }

        public string StandardVersion { get { return _StandardVersion; } }
        public string SoftwareVersion { get { return _SoftwareVersion; } }

        public VariablenBase Variablen { get { return _Variablen; } }
        public object Parent { get { return _Parent; } set { _Parent = value; } }

        public eMonitorFamilyType eParentFamilyType
        {
            get { return _eParentFamilyType; }
            set { _eParentFamilyType = value; }
        }

        /// <summary>
        /// Init overwrites only _Name, so the other three keep "STANDARD" until LoadXml, a Full
        /// update or the copy constructor sets them.
        /// </summary>
        private string _Name = "STANDARD";
        private string _FamilyName = "STANDARD";
        private string _StandardVersion = "STANDARD";
        private string _SoftwareVersion = "STANDARD";
        private VariablenBase _Variablen = null;
        private object _Parent = null;

        private eMonitorFamilyType _eParentFamilyType = eMonitorFamilyType.Standard;

        /// <summary>
        /// Constructors without a count create 30 variables; those without a name store "Standard"
        /// as given, in mixed case.
        /// </summary>
        public MonitorUnitBase()
        {
            Init("Standard", 30);
        }

        public MonitorUnitBase(int NumberOf)
        {
            Init("Standard", NumberOf);
        }

        public MonitorUnitBase(object Parent)
        {
            _Parent = Parent;
            Init("Standard", 30);
        }

        public MonitorUnitBase(string Name)
        {
            Init(Name, 30);
        }

        public MonitorUnitBase(string Name, int NumberOf)
        {
            Init(Name, NumberOf);
        }

        /// <summary>
        /// Reads Source through its properties, so for a non-Single source _Name receives the
        /// upper-cased SoftwareVersion and _FamilyName the upper-cased family name. The variables
        /// are copied into a new VariablenBase attached to this unit. A null Source gives the same
        /// state as the Parent constructor.
        /// </summary>
        public MonitorUnitBase(object Parent, MonitorUnitBase Source)
        {
            _Parent = Parent;
            if (Source == null)
            {
                Init("Standard", 30);
                return;
            }
            _Name = Source.Name;
            _eParentFamilyType = Source.eParentFamilyType;
            _StandardVersion = Source.StandardVersion;
            _SoftwareVersion = Source.SoftwareVersion;
            _FamilyName = Source.FamilyName;
            _Variablen = new VariablenBase(this, Source.Variablen);
        }

        private void Init(string Name, int NumberOf) 
        {
            _Name = Name;
            _Variablen = new VariablenBase(NumberOf, this);
        }

        /// <summary>
        /// MemberwiseClone is shallow, so the clone shares the same VariablenBase object and Parent
        /// with the original, unlike MonitorUnit.Clone, which copies its variables.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }

        /// <summary>
        /// Clears all four attributes before reading, so any attribute missing from the element
        /// makes CheckAttributes fail and leaves the field empty. Only the first "Variablen" child
        /// is loaded and its result returned; with no such child the method returns true and the
        /// variables keep their prior contents.
        /// </summary>
        public bool LoadXml(XmlNode XmlRoot)
        {
            if (XmlRoot == null)
            {
                return false;
            }

            _SoftwareVersion = "";
            _StandardVersion = "";
            _FamilyName = "";
            _Name = "";

            foreach (XmlAttribute xa in XmlRoot.Attributes)
            {
                switch (xa.Name)
                {
                    case "Name":
                        // Single keeps the name's case; other types upper-case it so it can match
                        // the upper-cased SoftwareVersion in CheckAttributes.
                        if (_eParentFamilyType == eMonitorFamilyType.Single)
                        {
                            _Name = xa.InnerText;
                        }
                        else
                        {
                            _Name = xa.InnerText.ToUpper();

                        }
                        break;
                    case "FamilyName":
                        _FamilyName = xa.InnerText.ToUpper();
                        break;

                    case "StandardVersion":
                        _StandardVersion = xa.InnerText;
                        break;

                    case "SoftwareVersion":
                        _SoftwareVersion = xa.InnerText;
                        break;
                    default:
                        break;
                }
            }

            if (!CheckAttributes()) return false;
            foreach (XmlNode xn in XmlRoot.ChildNodes)
            {
                switch (xn.Name)
                {
                    case "Variablen":
                        return _Variablen.LoadXml(xn);

                    default:
                        break;
                }
            }
            return true;
        }

        /// <summary>
        /// All four attributes must be non-empty, and a Single parent needs nothing more. Otherwise
        /// the first five characters of StandardVersion, upper-cased, must equal FamilyName:
        /// "abcde-7" with FamilyName "ABCDE" passes. Substring throws if StandardVersion is shorter
        /// than five characters. Only a Standard parent also requires Name to equal the upper-cased
        /// SoftwareVersion.
        /// </summary>
        private bool CheckAttributes()
        {
            if (string.IsNullOrEmpty(_Name)) return false;
            if (string.IsNullOrEmpty(_FamilyName)) return false;
            if (string.IsNullOrEmpty(_StandardVersion)) return false;
            if (string.IsNullOrEmpty(_SoftwareVersion)) return false;

            if (_eParentFamilyType == eMonitorFamilyType.Single) return true;

            string stgFamilyName;
            stgFamilyName = _StandardVersion.Substring(0, 5);

            if (!_FamilyName.Equals(stgFamilyName.ToUpper()))
            {
                return false;
            }

            if (_eParentFamilyType == eMonitorFamilyType.Standard)
            {
                if(!_Name.Equals(_SoftwareVersion.ToUpper()))
                {
                    return false;
                }
            }
            return true;
        }


        /// <summary>
        /// Builds a "Unit" element owned by XmlDoc but not attached to it; the caller appends it.
        /// For non-Single parents Name is written as the upper-cased SoftwareVersion, so the
        /// Standard check in CheckAttributes passes when the element is read back.
        /// </summary>
        public XmlNode GetXml(XmlDocument XmlDoc)
        {
            if (XmlDoc == null)
            {
                return null;
            }


            XmlNode xn;
            xn = XmlDoc.CreateElement("Unit");
            xn.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, "StandardVersion", _StandardVersion));
            xn.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, "SoftwareVersion", _SoftwareVersion));
            xn.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, "FamilyName", _FamilyName));

            if (_eParentFamilyType == eMonitorFamilyType.Single)
            {
                xn.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, "Name", _Name));
            }
            else
            {
                xn.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, "Name", _SoftwareVersion.ToUpper()));
            }

            xn.AppendChild(_Variablen.GetXml(XmlDoc));

            return xn;
        }

        /// <summary>
        /// Creates an attribute owned by XmlDoc; setting InnerText stores the value as text, so XML
        /// escaping happens when the document is written.
        /// </summary>
        private XmlAttribute ErzeugeXmlAttribute(XmlDocument XmlDoc, string Name, string Value)
        {
            XmlAttribute xa;
            xa = XmlDoc.CreateAttribute(Name);
            xa.InnerText = Value;
            return xa;
        }

        /// <summary>
        /// Returns -1 for a null source or when the software versions differ other than by case;
        /// otherwise only the variables are updated and their result returned, leaving names and
        /// versions as they were.
        /// </summary>
        public int Update(MonitorUnitBase Source)
        {
            if (Source == null)
            {
                return -1;
            }

            if (!_SoftwareVersion.ToUpper().Equals(Source.SoftwareVersion.ToUpper()))
            {
                return -1;
            }

            return _Variablen.Update(Source.Variablen);
        }

        /// <summary>
        /// With Full false this behaves like the single-argument Update. With Full true it also
        /// copies Name, FamilyName and StandardVersion through Source's properties, so a non-Single
        /// source supplies its upper-cased SoftwareVersion as the name; SoftwareVersion already
        /// matches and is not copied.
        /// </summary>
        public int Update(MonitorUnitBase Source, bool Full)
        {
            if (Source == null)
            {
                return -1;
            }

            if (!_SoftwareVersion.ToUpper().Equals(Source.SoftwareVersion.ToUpper()))
            {
                return -1;
            }
            if (!Full)
            {
                return _Variablen.Update(Source.Variablen);
            }

            _Name = Source.Name;
            _FamilyName = Source.FamilyName;
            _StandardVersion = Source.StandardVersion;

            return _Variablen.Update(Source.Variablen, Full);
        }

        public void SetToStandard()
        {
            _Variablen.SetToStandard();
        }

        /// <summary>
        /// Both StandardVersions need at least five characters. Their first five characters and the
        /// full SoftwareVersions must then match exactly, case included. Example: "ABCDE-1" with
        /// "v2" equals "ABCDE-9" with "v2" but not "ABCDE-9" with "V2", although Update accepts
        /// that pair.
        /// </summary>
        public bool Equals(MonitorUnitBase other)
        {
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

            string stgS;
            stgS = _StandardVersion.Substring(0, 5);
            string stgO;
            stgO = other.StandardVersion.Substring(0, 5);
            if (!stgS.Equals(stgO))
            {
                return false;
            }

            return _SoftwareVersion.Equals(other.SoftwareVersion);
        }

        /// <summary>
        /// Uses the stored _Name rather than the Name property, so for non-Single units the text
        /// shows the name as read, not the one derived from SoftwareVersion.
        /// </summary>
        public override string ToString()
        {
            string stg;
            stg = _Name + ";" + _FamilyName + ";" + _StandardVersion + ";" + _SoftwareVersion + "\n\n";
            stg = stg + _Variablen.ToString();

            return stg;
        }

    }


    /// <summary>
    /// Unit form built on Variablen, whose Parent is fixed at construction and whose Clone gives
    /// the copy its own variables.
    /// </summary>
    public class MonitorUnit : 
        IEquatable<MonitorUnitBase>, 
        ICloneable 
    {
        /// <summary>
        /// Unlike MonitorUnitBase, non-Single units return the stored name upper-cased rather than
        /// deriving it from SoftwareVersion.
        /// </summary>
        public string Name
        {
            get
            {

                switch (_eParentFamilyType)
                {


                    case eMonitorFamilyType.Single:
                        return _Name;

                    default:
                        return _Name.ToUpper();
                }

            }
        }

        public string FamilyName
        {
            get { return _FamilyName.ToUpper(); }
        }

        public string StandardVersion { get { return _StandardVersion; } }
        public string SoftwareVersion { get { return _SoftwareVersion; } }

        public Variablen Variablen { get { return _Variablen; } }
        public object Parent { get { return _Parent; } }

        public eMonitorFamilyType eParentFamilyType 
        { 
            get { return _eParentFamilyType; } 
            set { _eParentFamilyType = value; }
        }

        /// <summary>
        /// The getter and SetFileWrapper both go through _Variablen, which every constructor
        /// creates, so the wrapper lives with the variables rather than the unit.
        /// </summary>
        public Os32FileWrapper FileWrapper { get { return _Variablen.FileWrapper; } }

        public void SetFileWrapper(ref Os32FileWrapper Source)
        {
            _Variablen.SetFileWrapper(ref Source);
        }

        private string _Name = "STANDARD";
        private string _FamilyName = "STANDARD";
        private string _StandardVersion = "STANDARD";
        private string _SoftwareVersion = "STANDARD";
        private Variablen _Variablen = null;
        private object _Parent = null;

        private eMonitorFamilyType _eParentFamilyType = eMonitorFamilyType.Standard;

        public MonitorUnit()
        {
            Init("Standard", 30, null);
        }

        public MonitorUnit( object Parent)
        {
            Init("Standard", 30, Parent);

        }

        public MonitorUnit(int NumberOf, object Parent)
        {
            Init("Standard", NumberOf, Parent);
        }

        public MonitorUnit(string Name, object Parent)
        {
            Init(Name, 30, Parent);
        }

        public MonitorUnit(string Name, int NumberOf, object Parent)
        {
            Init(Name, NumberOf, Parent);
        }

        /// <summary>
        /// The only place _Parent is set, since the Parent property has no setter.
        /// </summary>
        private void Init(string Name, int NumberOf, object Parent)
        {
            _Parent = Parent;
            _Name = Name;
            _Variablen = new Variablen(NumberOf, this);
        }

        /// <summary>
        /// Returns a new MonitorUnit with the names and versions of this one and a copy of its
        /// variables, attached to the new unit.
        /// </summary>
        public object Clone()
        {
            MonitorUnit umb;
            // MemberwiseClone also copies _Parent, so the clone belongs to the same parent as the
            // original.
            umb = (MonitorUnit)MemberwiseClone();
            Variablen vb;
            vb = new Variablen(_Variablen);
            vb.Parent = umb;
            umb._Variablen = vb;
            return umb;
        }

        /// <summary>
        /// Same rules as MonitorUnitBase.LoadXml: fields are cleared first, eParentFamilyType
        /// decides the name's case and the checks, and only the first Variablen child is loaded.
        /// </summary>
        public bool LoadXml(XmlNode XmlRoot)
        {
            if (XmlRoot == null)
            {
                return false;
            }

            _SoftwareVersion = "";
            _StandardVersion = "";
            _FamilyName = "";
            _Name = "";

            foreach (XmlAttribute xa in XmlRoot.Attributes)
            {
                switch (xa.Name)
                {
                    case "Name":
                        if (_eParentFamilyType == eMonitorFamilyType.Single)
                        {
                            _Name = xa.InnerText;
                        }
                        else
                        {
                           _Name = xa.InnerText.ToUpper();

                        }
                        break;
                    case "FamilyName":
                        _FamilyName = xa.InnerText.ToUpper();
                        break;

                    case "StandardVersion":
                        _StandardVersion = xa.InnerText;
                        break;

                    case "SoftwareVersion":
                        _SoftwareVersion = xa.InnerText;
                        break;
                    default:
                        break;
                }
            }

            if (!CheckAttributes()) return false;
            foreach (XmlNode xn in XmlRoot.ChildNodes)
            {
                switch (xn.Name)
                {
                    case "Variablen":
                        return _Variablen.LoadXml(xn);

                    default:
                        break;
                }
            }
            return true;
        }

        /// <summary>
        /// Same checks as in MonitorUnitBase; the Standard check compares the stored name,
        /// upper-cased on load, with the upper-cased SoftwareVersion.
        /// </summary>
        private bool CheckAttributes()
        {
            if (string.IsNullOrEmpty(_Name)) return false;
            if (string.IsNullOrEmpty(_FamilyName)) return false;
            if (string.IsNullOrEmpty(_StandardVersion)) return false;
            if (string.IsNullOrEmpty(_SoftwareVersion)) return false;

            if (_eParentFamilyType == eMonitorFamilyType.Single) return true;

            string stgFamilyName;
            stgFamilyName = _StandardVersion.Substring(0, 5);

            if (!_FamilyName.Equals(stgFamilyName.ToUpper()))
            {
                return false;
            }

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
        /// Writes the stored _Name, which LoadXml already upper-cased for non-Single parents; the
        /// returned element is not attached to XmlDoc.
        /// </summary>
        public XmlNode GetXml(XmlDocument XmlDoc)
        {
            if (XmlDoc == null)
            {
                return null;
            }


            XmlNode xn;
            xn = XmlDoc.CreateElement("Unit");
            xn.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, "StandardVersion", _StandardVersion));
            xn.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, "SoftwareVersion", _SoftwareVersion));
            xn.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, "FamilyName", _FamilyName));
            xn.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, "Name", _Name));

            xn.AppendChild(_Variablen.GetXml(XmlDoc));

            return xn;
        }

        private XmlAttribute ErzeugeXmlAttribute(XmlDocument XmlDoc, string Name, string Value)
        {
            XmlAttribute xa;
            xa = XmlDoc.CreateAttribute(Name);
            xa.InnerText = Value;
            return xa;
        }

        /// <summary>
        /// The parameter is a MonitorUnitBase, so a MonitorUnit is only ever compared against the
        /// other unit class, under the same rules as MonitorUnitBase.Equals.
        /// </summary>
        public bool Equals(MonitorUnitBase other)
        {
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

            string stgS;
            stgS = _StandardVersion.Substring(0, 5);
            string stgO;
            stgO = other.StandardVersion.Substring(0, 5);
            if (!stgS.Equals(stgO))
            {
                return false;
            }

            return _SoftwareVersion.Equals(other.SoftwareVersion);
        }
        
        public void Update(MonitorUnit Source)
        {
            if (Source == null)
            {
                return;
            }
        }
    }
}
