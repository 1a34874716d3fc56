/*
 * Keeps a list of external tools in sync with an XML file at Path\FileName whose root element
 * holds a "Tools" element. Init loads the file and fills ExternalTools from every "Tools" child of
 * the root. If loading fails, a "Target" loader writes a new file with an Os60 root and a Tools
 * element, and other loader types leave the file alone. After a successful load, every tool whose
 * subfolder under Path is missing is dropped from the list. SaveXmlDoc writes the list back into
 * the Tools element of the same in-memory document and saves the whole file.
 */
using System;
using System.IO;
using System.Xml;

namespace melleria.DownloadTool
{
    /// <summary>
    /// Wraps one tool-list file. The four-argument constructor is the one that loads or creates it.
    /// </summary>
    internal class FileLoader
    {
        #region Properties ------------------------------------------------

        /// <summary>
        /// Name der Datei wird ben?tigt zum speichern
        /// </summary>
        public string FileName
        {
            get { return _FileName; }
        }

        /// <summary>
        /// Name des Ordners wird ben?tigt zum speichern
        /// </summary>
        public string Path
        {
            get { return _Path; }
        }

        public ExternalTools ExtTools
        {
            get { return _ExtTools; }
        }

        /// <summary>
        /// Passes through to the tool collection, so it reflects what is left after Init has pruned
        /// tools whose folders are missing.
        /// </summary>
        public bool IsNotEmpty
        {
            get { return _ExtTools.IsNotEmpty; }
        }

        public string LoaderType
        {
            get { return _LoaderType; }
        }

        public bool IsNewer
        {
            get
            {
                return _ExtTools.IsNewer;
            }
        }
        #endregion

        #region Var  --------------------------------------

        /// <summary>
        /// Mit dm Namen der Config wird die Datei benannt!
        /// </summary>
        private string _FileName = "";

        /// <summary>
        /// Ordner, in dem die Datei gespeichert wird.
        /// </summary>
        private string _Path = "";

        /// <summary>
        /// A single collection that ReadXml fills, Init prunes and WriteXml serializes, so changes
        /// made through ExtTools are what SaveXmlDoc writes out.
        /// </summary>
        private ExternalTools _ExtTools = new ExternalTools();

        private string _LoaderType = "";

        /// <summary>
        /// The document is kept after loading so SaveXmlDoc can rewrite only the Tools element and
        /// keep every other child of the root.
        /// </summary>
        private XmlDocument _xmlDoc = new XmlDocument();
        private XmlNode RootNode = null;

        #endregion

        #region Construction / Destruction    ---------------------------

        /// <summary>
        /// Leaves the paths empty and loads no document, so SaveXmlDoc has no root element to work
        /// on after this constructor.
        /// </summary>
        public FileLoader()
        {
        }

        public FileLoader(string Path, string FileName, string LoaderType)
        {
            Init(Path, FileName, LoaderType);
        }
        #endregion

        #region Public Methods    -----------------------------------------

        /// <summary>
        /// Methode initialisiert das Objekt und liest die Default-Config ein
        /// </summary>
        private void Init(string Path, string FileName, string LoaderType)
        {
            _Path = Path;
            _FileName = FileName;

            _LoaderType = LoaderType;

            // Any failure, including a file that exists but cannot be parsed, takes this branch.
            if (!LoadConfigFile())
            {
                // Only the "Target" loader creates a missing file. Other types keep an empty tool
                // list and write nothing.
                if (_LoaderType == "Target")
                {
                    SaveNewXmlDoc();
                }
            }
            else
            {
                int iCount = _ExtTools.Children.Count;
                if (iCount > 0)
                {
                    DirectoryInfo dInfo = null;
                    // The values are copied into an array first, so tools can be removed from
                    // Children inside the loop without changing the collection being iterated.
                    ExternalTool[] xChilds = new ExternalTool[iCount];
                    _ExtTools.Children.Values.CopyTo(xChilds, 0);
                    for (int ixChild = 0; ixChild < iCount; ixChild++)
                    {
                        ExternalTool tool = xChilds[ixChild];
                        // System.IO.Path is written out because the parameter named Path hides it.
                        // For example, Path "C:\cfg" and tool "Zip" check for the folder
                        // C:\cfg\Zip.
                        dInfo = new DirectoryInfo(System.IO.Path.Combine(Path, tool.Name));
                        if (!dInfo.Exists)
                        {
                            this._ExtTools.Children.Remove(tool.Name);
                        }
                    }
                }
            }
        }
        #endregion

        #region Read Xml


        /// <summary>
        /// Gibt true zur?ck, wenn die Datei gelesen werden kann.
        /// </summary>
        /// <returns></returns>
        protected bool LoadConfigFile()
        {
            // Joined with a backslash. For example, "C:\cfg" and "tools.xml" give
            // "C:\cfg\tools.xml".
            var Filename = _Path + "\\" + _FileName;

            if (!File.Exists(Filename))
                return false;

            try
            {
                _xmlDoc.Load(Filename);
                RootNode = _xmlDoc.DocumentElement;
                // A document with no root element counts as unreadable.
                if (RootNode == null) return false;
                ParseOs60(RootNode);
                return true;
            }
            catch
            {
                // Load or parse errors are swallowed and reported only as false.
                return false;
            }

        }

        private void ParseOs60(XmlNode PNode)
        {
            // Only direct children of the root named exactly "Tools" are read, each in document
            // order. All other elements are ignored.
            foreach (XmlNode pChild in PNode.ChildNodes)
            {
                switch (pChild.Name)
                {
                    case "Tools":
                        _ExtTools.ReadXml(pChild);
                        break;
                }

            }
        }
        #endregion

        #region Save Xml

        private void SaveNewXmlDoc()
        {
            string Filename = _Path + "\\" + _FileName;
            this.ErzeugeNewXmlDoc();
            _xmlDoc.Save(Filename);
        }

        public void SaveXmlDoc()
        {
            RootNode = _xmlDoc.DocumentElement;
            // Needs a root element. Each Tools child is emptied with RemoveAll, which also drops
            // its attributes, and then refilled. If there is no Tools element, the file is saved
            // without any tool data.
            foreach (XmlNode pChild in RootNode.ChildNodes)
            {
                switch (pChild.Name)
                {
                    case "Tools":
                        pChild.RemoveAll();
                        // The collection gets this document before it writes. System.Xml only lets
                        // nodes be appended to the document that created them.
                        _ExtTools.XmlDoc = _xmlDoc;
                        _ExtTools.WriteXml(pChild);

                        break;
                }
            }
            string Filename = _Path + "\\" + _FileName;
            _xmlDoc.Save(Filename);
        }

        /// <summary>
        /// Die _xmlDoc wird neu generiert
        /// </summary>
        private void ErzeugeNewXmlDoc()
        {
            //alles weg
            XmlDeclaration xmldecl = _xmlDoc.CreateXmlDeclaration("1.0", "utf-8", "yes");
            // The root is appended first and the declaration is inserted before it, so the
            // declaration ends up as the first node of the file.
            XmlNode xmlNode = _xmlDoc.CreateElement("Os60");
            _xmlDoc.AppendChild(xmlNode);
            _xmlDoc.InsertBefore(xmldecl, xmlNode);
            //neue daten
            var node = _xmlDoc.CreateElement("Tools");
            _ExtTools.WriteXml(node);
            xmlNode.AppendChild(node);
        }
        #endregion
    }

}
