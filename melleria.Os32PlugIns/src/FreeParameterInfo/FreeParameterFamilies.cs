/*
 * Keeps the free-parameter families, keyed by upper-case family name, and selects the one that
 * matches a unit. Load opens an XML file and walks the _intern, OsFreeParameter and FileList nodes
 * below the document element, building a FreeParameterFamily from each Family element.
 * SetUnitIdentifier then looks up the unit's family and hands the identifier on to it. Load must
 * run first, or no family can be found.
 */
using System;
using System.IO;
using System.Collections.Generic;
using melleria.Os32PlugIns.Wrapper;
using System.Xml;

namespace melleria.Os32PlugIns.FreeParameterInfo
{
    public class FreeParameterFamilies
    {
        private string _Name = "Os32BasisParameterFamilies";

        public string Name
        {
            get { return _Name; }
        }
        /// <summary>
        /// Keys are upper-cased names, so lookups through Exit and the indexer ignore case.
        /// </summary>
        private Dictionary<string, FreeParameterFamily> _Families = new Dictionary<string, FreeParameterFamily>();

        public Dictionary<string, FreeParameterFamily> Families
        {
            get { return _Families; }
        }

        /// <summary>
        /// Tells whether a family with this name has been loaded; a null name throws.
        /// </summary>
        public bool Exit(string Name)
        {
            return _Families.ContainsKey(Name.ToUpper());
        }

        /// <summary>
        /// Returns null rather than throwing for an unknown name.
        /// </summary>
        public FreeParameterFamily this[string Name]
        {
            get
            {
                if (!_Families.ContainsKey(Name.ToUpper()))
                    return null;

                return _Families[Name.ToUpper()];
            }
        }

        /// <summary>
        /// SetUnitIdentifier sets this; it stays null until then, or when the unit's family is not
        /// loaded.
        /// </summary>
        private FreeParameterFamily _CurrentFamily = null;

        public FreeParameterFamily CurrentFamily
        {
            get { return _CurrentFamily; }
        }

        private UnitIdentifier _UnitIdentifier = new UnitIdentifier();

        private FileInfo _FileInfo = null;

        public FileInfo FileInfo
        {
            get { return _FileInfo; }
        }

        private DirectoryInfo _DirectoryInfo = null;

        public DirectoryInfo DirectoryInfo
        {
            get { return _DirectoryInfo; }
        }

        private XmlHelper _XMLHelper = new XmlHelper();

        public FreeParameterFamilies()
        {
        }

        /// <summary>
        /// A null or empty identifier is replaced by a default one, and other identifiers are
        /// rebuilt from their family and firmware. Returns false when no loaded family matches;
        /// otherwise it returns the family's own SetUnitIdentifier result.
        /// </summary>
        public bool SetUnitIdentifier(UnitIdentifier Identifier)
        {
            // for upload-aplication.
            // this could be change.

            if (Identifier != null)
            {
                if (Identifier.IsEmpty)
                {
                    _UnitIdentifier = new UnitIdentifier();
                }
                else
                {
                    _UnitIdentifier = new UnitIdentifier(Identifier.Family, Identifier.Firmware);
                }
            }
            else
            {
                _UnitIdentifier = new UnitIdentifier();
            }

            _CurrentFamily = this[_UnitIdentifier.Family];

            if (_CurrentFamily != null)
            {
                return _CurrentFamily.SetUnitIdentifier(_UnitIdentifier);
            }
            return false;
        }

        public bool Load (FileInfo FileList)
        {
            if (FileList == null)
            {
                return false;
            }
            if (!FileList.Exists)
            {
                return false;
            }
                
            // The file and its directory are recorded before parsing, so they stay set even when
            // loading fails later.
            _FileInfo = new FileInfo (FileList.FullName);

            _DirectoryInfo = new DirectoryInfo(_FileInfo.Directory.FullName);
             

            // Each missing level returns false. Families loaded by an earlier call are kept, since
            // the dictionary is never cleared.
            if (!_XMLHelper.LoadxmlDoc(_FileInfo))
            {
                return false;
            }

            XmlNode RootNode = _XMLHelper.XmlDoc.DocumentElement;

            XmlNode ProduktInternNode = _XMLHelper.GetNode(RootNode, "_intern");

            if (ProduktInternNode == null)
            {
                return false;
            }

             XmlNode OsFreeParameterNode = _XMLHelper.GetNode(ProduktInternNode, "OsFreeParameter");

            if (OsFreeParameterNode == null)
            {
                return false;
            }

            // FILElIST
            XmlNode FileListNode = _XMLHelper.GetNode(OsFreeParameterNode, "FileList");

            if (FileListNode == null)
            {
                return false;
            }

            foreach (XmlNode Node in FileListNode.ChildNodes)
            {
                // Element names are matched exactly and case-sensitively, and other child nodes
                // are ignored.
                if (Node.Name.Equals("Family", StringComparison.InvariantCulture))
                {
                    string Name = _XMLHelper.GetAttributeValue(Node, "Name");

                    if (!string.IsNullOrEmpty(Name))
                    {
                        // A family named STANDARD, in any letter case, is skipped, and a repeated
                        // name keeps its first entry. A family is added only if its ReadXml
                        // succeeds.
                        if (!Name.ToUpper().Equals("STANDARD"))
                        {
                            if (!_Families.ContainsKey(Name.ToUpper()))
                            {
                                FreeParameterFamily Family = new FreeParameterFamily(Name, this);
                                if (Family.ReadXml(Node))
                                {
                                    _Families.Add(Name.ToUpper(), Family);
                                }
                            }
                        }
                        // else interne information
                    }
                }
            }

            // Returns true even when no family was added.
            return true;
        }
    }
}
