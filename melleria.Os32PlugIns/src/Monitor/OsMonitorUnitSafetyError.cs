/*
 * Holds the error data of a safety unit: a Variablen set created with a count of 30 and an
 * ErrorList, written as an OsMonitor_Error element and read back from its children. With logging
 * enabled, GetXml writes only the error list, under an ErrorData element.
 */
using System;
using System.Xml;

namespace melleria.Os32PlugIns.Monitor
{
    public class OsMonitorUnitSafetyError
    {
        private string _Name = "OsMonitorUnitSafetyError";

        // Monitoring Error
        private Variablen _Variablen = null;
        private ErrorList _ErrorList = new ErrorList();


        public string Name
        {
            get { return _Name.ToUpper(); }
        }



        public Variablen Variablen
        {
            get { return _Variablen; }
        }
        public ErrorList ErrorList
        {
            get { return _ErrorList; }
        }

        /// <summary>
        /// The constructor always creates _Variablen, so this getter and SetFileWrapper delegate to
        /// it without a null check.
        /// </summary>
        public Wrapper.Os32FileWrapper FileWrapper
        {
            get { return _Variablen.FileWrapper; }
        }

        public void SetFileWrapper(ref Wrapper.Os32FileWrapper Source)
        {
            _Variablen.SetFileWrapper(ref Source);
        }



        public OsMonitorUnitSafetyError()
        {
            Init("OsMonitorUnitSafetyError", 30);
        }



        private void Init(string Name, int NumberOf)
        {
            _Name = Name;
            _Variablen = new Variablen(NumberOf, this);
        }



        public object Clone()
        {
            return null;
        }

        /// <summary>
        /// Children are matched by exact name in any order. Other children are ignored, a missing
        /// child leaves that part as it was, and the first child that fails to load ends the loop
        /// with false. The element's own name is not checked.
        /// </summary>
        public bool LoadXml(System.Xml.XmlNode XmlRoot)
        {
            if (XmlRoot == null)
            {
                return false;
            }

            foreach (System.Xml.XmlNode _Node in XmlRoot.ChildNodes)
            {
                switch (_Node.Name)
                {
                    case "Variablen":
                        if (_Variablen.LoadXml(_Node) == false)
                        {
                            return false;
                        }
                        break;
                    case "ErrorList":
                        if (_ErrorList.LoadXml(_Node) == false)
                        {
                            return false;
                        }
                        break;
                }
            }
            return true;
        }



        /// <summary>
        /// The error list is written before the variables; LoadXml accepts either order.
        /// </summary>
        public System.Xml.XmlNode GetXml(System.Xml.XmlDocument XmlDoc)
        {
            if (XmlDoc == null)
            {
                return null;
            }

            System.Xml.XmlNode _FileNode = XmlDoc.CreateElement("OsMonitor_Error");

            // Schreiben der Fehlertabelle
            XmlNode _Register = _ErrorList.GetXml(XmlDoc);
            if (_Register != null) { _FileNode.AppendChild(_Register); }


            _Register = _Variablen.GetXml(XmlDoc);
            if (_Register != null) { _FileNode.AppendChild(_Register); }


            return _FileNode;
        }


        /// <summary>
        /// With logging off this is the plain OsMonitor_Error form; with logging on it is an
        /// ErrorData element holding only the error list, without the variables.
        /// </summary>
        public System.Xml.XmlNode GetXml(System.Xml.XmlDocument XmlDoc, bool ErrorLogging)
        {
            if (XmlDoc == null)
            {
                return null;
            }

            if (ErrorLogging == false)
            {
                return GetXml(XmlDoc);
            }


            System.Xml.XmlNode _FileNode = XmlDoc.CreateElement("ErrorData");
            
            // Schreiben der Fehlertabelle
            XmlNode _Register;
            if ((_Register = _ErrorList.GetXml(XmlDoc, ErrorLogging)) != null) { _FileNode.AppendChild(_Register); }




            return _FileNode;
        }



        /// <summary>
        /// Gives one semicolon-separated line with the type label and the stored name as given, not
        /// the upper-cased Name, ending in a semicolon and a newline.
        /// </summary>
        public string ToCvs()
        {
            string _Return = "OsMonitorUnitSafetyError;" + _Name + ";" + System.Environment.NewLine;

            return _Return;
        }

    }
}
