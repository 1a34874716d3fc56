/*
 * Builds an in-memory tree from XML index files. Each DataFileList loads one file whose root must
 * be Os60 with a Data/Docs path. It then turns every FileList child into a nested DataFileList and
 * every File child into a DataFile. Nested lists are built inside ReadFileListXml, and their
 * constructors call ReadXml again, so the whole tree is read recursively while the root is being
 * constructed. A nested list's file is looked up in a Family subfolder of its parent's directory,
 * while File entries resolve in the list's own directory. ToString walks the same tree to produce
 * a text dump.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace melleria.Os32PlugIns
{
    /// ===============================================================
    /// <summary>
    /// Datenstruktur zum Speichern der Verzeichnisse.
    /// </summary>
    public class DataFile
    {
        public String Name
        {
            get
            {
                return _Name;
            }
        }

        /// <summary>
        /// A file's Family is the Name of the list that holds it, or empty for a file built without
        /// a parent.
        /// </summary>
        public String Family
        {
            get
            {
                if (this._Parent == null)
                {
                    return "";
                }
                else
                {
                    return _Parent.Name;
                }
            }
        }

        public DataFileList Parent
        {
            get
            {
                return this._Parent;
            }
        }

        public System.IO.FileInfo Info
        {
            get
            {
                return _Info;
            }
        }

        public String FileName
        {
            get
            {
                if (_Info == null)
                {
                    return "";
                }
                else
                {
                    return _Info.Name;
                }
            }
        }

        public String DateOfRelease
        {
            get
            {
                return _DateOfRelease;
            }
        }

        #region private Data
        String _Name = "";
        DataFileList _Parent = null;
        FileInfo _Info = null;
        /// <summary>
        /// Keeps this default until the full constructor succeeds; a file rejected by a guard keeps
        /// it, along with an empty name and a null Info.
        /// </summary>
        String _DateOfRelease = "00010101";
        #endregion private Data

        #region Construction and Deconstruction


        /// ---------------------------------------------------------------
        /// <summary>
        /// DefaultKonstruktor
        /// </summary>
        public DataFile()
        {
        }

        /// ---------------------------------------------------------------
        /// <summary>
        /// Konstruktor mit Parent
        /// </summary>
        public DataFile(DataFileList Parent)
        {
            this._Parent = Parent;
        }

        /// ---------------------------------------------------------------
        /// <summary>
        /// Kompletter Konstruktor
        /// </summary>
        public DataFile(DataFileList Parent, String Name, String DateOfRelease, String Filename)
        {
            // Each guard returns before any field is set, so a rejected file has no Parent and a
            // null Info, which ReadFileXml checks in order to drop it.
            if (Parent == null) { return; };
            if (!Parent.Info.Directory.Exists) { return; }
            if (String.IsNullOrEmpty(DateOfRelease)) { return ; }
            if (String.IsNullOrEmpty(Filename)) { return; }
            // A trailing backslash would name a directory rather than a file.
            if (Filename.EndsWith("\\")) { return; }

            this._Parent = Parent;
            this._Name = Name;
            this._DateOfRelease = DateOfRelease;
            // The file is looked up directly in the parent list's directory, not in a Family
            // subfolder; a list at C:\Docs\A\list.xml with Filename "x.pdf" gives C:\Docs\A\x.pdf.
            this._Info = new FileInfo(Parent.Info.Directory + @"\" + Filename);
        }

        /// ---------------------------------------------------------------
        #endregion Construction and Deconstruction


        /// ---------------------------------------------------------------
        public override string ToString()
        {
            String s = "";
            String NewLine = System.Environment.NewLine;

            // Produces one semicolon-separated line: name, owning list, file name and release
            // date.
            s = _Name + ";" + this.Family + ";" + this.FileName + ";" + this._DateOfRelease + NewLine;

            return s;
        }
    }


    /// ===============================================================
    /// <summary>
    /// Datenstruktur zum Speichern der Verzeichnisse.
    /// </summary>
    public class DataFileList
    {
        #region Del Methods

        /// <summary>
        /// A list's Name and Family are the same value, which is also the key its parent uses for
        /// it in SubList.
        /// </summary>
        public String Name
        {
            get
            {
                return _Family;
            }
        }

        public String Family
        {
            get
            {
                return _Family;
            }
        }

        public FileInfo Info
        {
            get
            {
                return _Info;
            }
        }

        public String FileName
        {
            get
            {
                if (_Info == null)
                {
                    return "";
                }
                else
                {
                    return _Info.Name;
                }
            }
        }

        public String DateOfRelease
        {
            get
            {
                return _DateOfRelease;
            }
        }


        public DataFileList Parent
        {
            get
            {
                return this._Parent;
            }
        }

        public String Group
        {
            get
            {
                return this._Group;
            }
        }

        public Dictionary<String, DataFileList> SubList
        {
            get
            {
                return this._SubList;
            }
        }

        public Dictionary<String, DataFile> DataFiles
        {
            get
            {
                return this._DataFiles;
            }
        }

        public bool IsRoot
        {
            get
            {
                return this._IsRoot;
            }
        }

        #endregion Del Methods


        #region private Data
        String _Family = "";
        FileInfo _Info = null;
        /// <summary>
        /// Replaced by the Docs attribute during ReadXml, and then by the constructor argument once
        /// the read succeeds.
        /// </summary>
        String _DateOfRelease = "00010101";
        DataFileList _Parent = null;
        String _Group = "";
        Dictionary<String, DataFileList> _SubList = new Dictionary<String, DataFileList>();
        Dictionary<String, DataFile> _DataFiles = new Dictionary<String, DataFile>();
        bool _IsRoot = false;

        /// <summary>
        /// Each list owns its own XmlDocument, which ReadXml loads and which stays in memory
        /// afterwards.
        /// </summary>
        XmlHelper _XmlHelper = new XmlHelper();
        XmlDocument _xmlDoc = new XmlDocument();

        #endregion private Data


        #region Construction and Deconstruction


        /// ---------------------------------------------------------------
        public DataFileList()
        {
        }

 
        #region Constructors
        /// ---------------------------------------------------------------
        public DataFileList(String DateOfRelease, String Name, String Filename, DataFileList Parent)
        {
            // The guards return before any field is set. Past them, a failed read still leaves
            // _Family and _Info set, with Parent null and the date at its default, and the
            // returned object looks the same either way.
            if (Parent == null) { return; };
            if (!Parent.Info.Directory.Exists) { return; }
            if (String.IsNullOrEmpty(Name)) { return; }
            if (String.IsNullOrEmpty(Filename)) { return; }
            if (Filename.EndsWith("\\")) { return; }
            if (String.IsNullOrEmpty(DateOfRelease)) { return; }

            _Family = Name;
            // Child lists sit in a Family subfolder of the parent's directory. A parent at
            // C:\Docs\list.xml with Name "B" and Filename "b.xml" reads C:\Docs\B\b.xml, and that
            // list's own children then resolve under C:\Docs\B.
            _Info = new FileInfo(Parent.Info.Directory.FullName + "\\"  + _Family + "\\" + Filename);
            // Reading happens before Parent and DateOfRelease are assigned, so on success the date
            // taken from the Docs attribute is overwritten by the argument.
            if (!this.ReadXml(_Info))
            {
                return;
            }
            this._Parent = Parent;
            _DateOfRelease = DateOfRelease;
        }
 

        /// <summary>
        /// Takes the same steps as the four-argument constructor and also records Group;
        /// ReadFileListXml uses this overload only when the Group attribute is non-empty.
        /// </summary>
        public DataFileList(String DateOfRelease, String Name, String Filename, DataFileList Parent, String Group)
        {
            if (Parent == null) { return; };
            if (!Parent.Info.Directory.Exists) { return; }
            if (String.IsNullOrEmpty(Name)) { return; }
            if (String.IsNullOrEmpty(Filename)) { return; }
            if (Filename.EndsWith("\\")) { return; }
            if (String.IsNullOrEmpty(DateOfRelease)) { return; }

            _Family = Name;
            _Info = new FileInfo(Parent.Info.Directory.FullName + "\\" + _Family + "\\" + Filename);
            if (!this.ReadXml(_Info))
            {
                return;
            }
            this._Parent = Parent;
            _DateOfRelease = DateOfRelease;
            this._Group = Group;
        }

        /// ---------------------------------------------------------------
        public DataFileList(String Family, String Filename, DirectoryInfo RootDirectory)
        {
            if (RootDirectory == null) { return; };
            if (!RootDirectory.Exists) { return; }
            if (String.IsNullOrEmpty(Family)) { return; }
            if (String.IsNullOrEmpty(Filename)) { return; }
            if (Filename.EndsWith("\\")) { return; }
            if (String.IsNullOrEmpty(DateOfRelease)) { return; }

            _Family = Family;
            // The root's file lies in a Family subfolder of RootDirectory: C:\Docs with Family
            // "Main" and Filename "index.xml" gives C:\Docs\Main\index.xml.
            _Info = new FileInfo(RootDirectory.FullName + "\\" + _Family + "\\" + Filename);
            if (!this.ReadXml(_Info))
            {
                return;
            }
            this._DateOfRelease = DateOfRelease;
            // Only this constructor marks a list as root, which switches ToString to the ROOT
            // header; root lists never get a Parent.
            this._IsRoot = true;
        }
        #endregion Constructors


        #region Methods


        /// ---------------------------------------------------------------
        private bool ReadXml(System.IO.FileInfo _Info)
        {
            // A missing file is reported as false without raising an exception.
            if (!_Info.Exists)
            {
                return false;
            }

            try
            {
                // Dokument öffnen
                this._xmlDoc.Load(this.Info.FullName);
                // Load reads this.Info, the field set just before the call, so it names the same
                // file as the parameter. The root element's name must be exactly Os60, compared
                // case-sensitively.
                XmlNode xmlRoot = this._xmlDoc.DocumentElement;

                if (!xmlRoot.Name.Equals("Os60")) { return false; }
                // GetNode searches only direct children, so Data must sit directly under Os60 and
                // Docs directly under Data.
                XmlNode xmlData = this._XmlHelper.GetNode(xmlRoot, "Data");
                if (xmlData == null) { return false; }

                XmlNode FileData = this._XmlHelper.GetNode(xmlData, "Docs");
                // A missing Docs node reaches ReadXmlDocsNode as null, which makes the read fail.
                if (!this.ReadXmlDocsNode(FileData))
                {
                    return false;
                }

                return true;
            }
            catch (Exception e)
            {
                // Any load or parse exception, such as malformed XML, turns into a false result.
                String s = e.Message;
                return false;
            }
        }

        /// ---------------------------------------------------------------
        /// <summary>
        /// Read Xml File
        /// </summary>
        private bool ReadXmlDocsNode(XmlNode XmlRoot)
        {
            if (XmlRoot == null) { return false; }

            // Resetting first means a Docs node without the attribute yields the default date.
            this._DateOfRelease = "00010101";

            foreach (XmlAttribute attrib in XmlRoot.Attributes)
            {
                switch (attrib.Name)
                {
                    case "DateOfRelease":
                        this._DateOfRelease = attrib.InnerText;
                        break;
                }
            }

            // Children are handled in document order, and elements with any other name are
            // ignored.
            foreach (XmlNode xmlDocs in XmlRoot.ChildNodes)
            {
                switch (xmlDocs.Name)
                {
                    case "FileList":
                        // ReadFileListXml constructs and fully loads the nested list, so this call
                        // recurses through every deeper FileList.
                        DataFileList Entry1 = this.ReadFileListXml(xmlDocs);
                        if (Entry1 != null)
                        {
                            // Entries are keyed by Name; the first entry with a given name wins
                            // and later duplicates are dropped without notice.
                            if (!this._SubList.ContainsKey(Entry1.Name))
                            {
                                this._SubList.Add(Entry1.Name, Entry1);
                            }
                        }
                        break;

                    case "File":
                        DataFile Entry = this.ReadFileXml(xmlDocs);
                        if (Entry != null)
                        {
                            // Same first-wins rule for files, keyed by the Name attribute.
                            if (!this._DataFiles.ContainsKey(Entry.Name))
                            {
                                this._DataFiles.Add(Entry.Name, Entry);
                            }
                        }
                        break;
                }
            }

            return true;
        }


        /// ---------------------------------------------------------------
        /// <summary>
        /// Read Xml File
        /// </summary>
        private DataFileList ReadFileListXml(XmlNode XmlRoot)
        {
            if (XmlRoot == null) { return null; }

            String DateOfRelease = "";
            String Family = "";
            String FileName = "";
            String Group = "";

            foreach (XmlAttribute attrib in XmlRoot.Attributes)
            {
                switch (attrib.Name)
                {
                    case "DateOfRelease":
                        DateOfRelease = attrib.InnerText;
                        break;

                    case "Family":
                        Family = attrib.InnerText;
                        break;

                    case "FileName":
                        FileName = attrib.InnerText;
                        break;

                    case "Group":
                        Group = attrib.InnerText;
                        break;
                }
            }

            // DateOfRelease, Family and FileName are all required, and a missing one skips the
            // element; Group is optional.
            if (DateOfRelease.Length == 0)
            {
                return null;
            }
            if (Family.Length == 0)
            {
                return null;
            }
            if (FileName.Length == 0)
            {
                return null;
            }

            DataFileList DataEntry = null;

            if (Group.Length == 0)
            {
                // The constructor cannot report failure, so the returned list is non-null even
                // when its file was missing or unreadable; it is added with whatever ReadXml
                // produced.
                DataEntry = new DataFileList(DateOfRelease, Family, FileName, this);
            }
            else
            {
                DataEntry = new DataFileList(DateOfRelease, Family, FileName, this, Group);
            }

            return DataEntry;
        }

        /// ---------------------------------------------------------------
        private DataFile ReadFileXml(XmlNode XmlRoot)
        {
            if (XmlRoot == null) { return null; }

            String DateOfRelease = "";
            String Family = "";
            String FileName = "";
            String Name = "";

            foreach (XmlAttribute attrib in XmlRoot.Attributes)
            {
                switch (attrib.Name)
                {
                    case "DateOfRelease":
                        DateOfRelease = attrib.InnerText;
                        break;

                    case "Family":
                        Family = attrib.InnerText;
                        break;

                    case "FileName":
                        FileName = attrib.InnerText;
                        break;

                    case "Name":
                        Name = attrib.InnerText;
                        break;
                }
            }

            // All four attributes must be non-empty. Family is only checked here, because the
            // DataFile takes its family from this list.
            if (DateOfRelease.Length == 0)
            {
                return null;
            }
            if (Family.Length == 0)
            {
                return null;
            }
            if (FileName.Length == 0)
            {
                return null;
            }
            if (Name.Length == 0)
            {
                return null;
            }
            DataFile DataEntry = new DataFile(this, Name, DateOfRelease, FileName);

            // A null Info means a DataFile constructor guard rejected the values. A file that does
            // not exist is rejected as well, so DataFiles holds only files that were present at
            // load time.
            if (DataEntry.Info == null)
            {
                return null;
            }

            if (!DataEntry.Info.Exists)
            {
                return null;
            }
            return DataEntry;
        }
        #endregion private Methods

        #endregion Construction and Deconstruction



        /// ---------------------------------------------------------------
        public override string ToString()
        {
            String s = "";
            String NewLine = System.Environment.NewLine;

            // Root output starts with a ROOT banner and the file's directory path; other lists
            // start with their parent's name.
            if (_IsRoot)
            {
                s = "ROOT" + NewLine + "----" + NewLine;
                s = s + _Family + ";" + _Group + ";" + _DateOfRelease + ";" + FileName;
                if (_Info == null)
                {
                    s = s + ";No Directory" + NewLine;
                }
                else
                {
                    s = s + ";" + _Info.Directory.FullName + NewLine;
                }
            }
            else
            {
                if (_Parent == null)
                {
                    s = "no Parent" + NewLine;
                }
                else
                {
                    s = _Parent.Name + NewLine;
                }
                s = s + _Family + ";" + _Group + ";" + _DateOfRelease + ";" + FileName + NewLine;
            }

            // Both helpers call ToString on each child, so the output covers the whole subtree
            // depth-first.
            s = s + GetSubLists();
            s = s + GetFileLists();
            return s;
        }

        #region private Methods

        private string GetSubLists()
        {
            string s;
            String NewLine = System.Environment.NewLine;

            if (_Parent == null)
            {
                s = "SubLists" + NewLine;
                s = s + "----------" + NewLine;
            }
            else
            {
                s = _Parent.Name + NewLine;
                // The header names the parent, not this list; a list under Main prints
                // "SubLists(Main)".
                s = "SubLists(" + _Parent.Name + ")" + NewLine;
                s = s + "----------" + NewLine;
            }

            // An empty dictionary prints a placeholder line rather than nothing.
            if (this._SubList.Values.Count == 0)
            {
                s = s + "  no SubLists\n";
            }
            else
            {
                foreach (DataFileList Entry in this._SubList.Values)
                {
                    s = s + Entry.ToString();
                }
            }

            return s;
        }

        private string GetFileLists()
        {
            string s;
            String NewLine = System.Environment.NewLine;

            if (_Parent == null)
            {
                s = "DataFiles" + NewLine;
                s = s + "----------" + NewLine;
            }
            else
            {
                s = _Parent.Name + NewLine;
                s = "DataFiles(" + _Parent.Name + ")" + NewLine;
                s = s + "----------" + NewLine;
            }

            // Same placeholder rule for the files of this list.
            if (this._DataFiles.Values.Count == 0)
            {
                s = s + "  no DataFiles" + NewLine;
            }
            else
            {
                foreach (DataFile Entry in this._DataFiles.Values)
                {
                    s = s + Entry.ToString();
                }
            }

            return s;
        }
        #endregion
    }
}
