/*
 * Represents one firmware of a family together with its parameter file. ReadXml takes the Name and
 * FileName attributes from a node and looks for the file inside the parent family's folder. The
 * parent must be set and must have read its own XML first. The family keeps the entry only when
 * ReadXml returns true.
 */
using System;
using System.Xml;
using System.IO;

namespace melleria.Os32PlugIns.FreeParameterInfo
{
    public class FreeParameterFirmware
    {

        public string Name
        {
            get
            {
                return _Name;
            }
        }
        public FreeParameterFamily Parent
        {
            get
            {
                return _Parent;
            }
        }
        /// <summary>
        /// Returns an empty string when no parent is set.
        /// </summary>
        public String Family
        {
            get
            {
                if (_Parent == null)
                {
                    return "";
                }
                return _Parent.Name;
            }
        }

        public FileInfo FileInfo
        {
            get
            {
                return _FileInfo;
            }
        }


        string _Name = "";
        FreeParameterListe _ParameterListe = null;
        FreeParameterFamily _Parent = null;
        FileInfo _FileInfo = null;

        XmlHelper _XmlHelper = new XmlHelper();

        public FreeParameterFirmware()
        {
        }
        public FreeParameterFirmware(FreeParameterFamily Parent)
        {
            _Parent = Parent;
        }
        public FreeParameterFirmware(string Name, FreeParameterFamily Parent)
        {
            _Name = Name;
            _Parent = Parent;
        }

        /// <summary>
        /// Does nothing when no parameter list is attached.
        /// </summary>
        public void Clear()
        {
            if (_ParameterListe == null)
            {
                return;
            }
            _ParameterListe.Clear();
        }


        public bool ReadXml(XmlNode Root)
        {
            if (Root == null)
            {
                return false;
            }
            if (_Parent == null)
            {
                return false;
            }
            String Name = _XmlHelper.GetAttributeValue(Root, "Name");
            String FileName = _XmlHelper.GetAttributeValue(Root, "FileName");
            if (String.IsNullOrEmpty(Name) == true)
            {
                return false;
            }
            if (String.IsNullOrEmpty(FileName) == true)
            {
                return false;
            }
            _Name = Name;
            // The path joins the parent family's folder and the FileName attribute; Name is
            // already stored at this point, so it stays set even when the missing file makes
            // ReadXml return false.
            _FileInfo = new FileInfo(_Parent.DirectoryInfo + "\\" + FileName);
            if (_FileInfo.Exists == false)
            {
                return false;
            }
            return true;
        }
    }
}
