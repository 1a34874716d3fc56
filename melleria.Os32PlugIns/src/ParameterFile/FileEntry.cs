/*
 * Holds one Os32 parameter file and the Os32DataBase container that is filled from it. UpdatePath
 * splits the path into directory, name and extension, and the extension decides whether LoadXml or
 * LoadPar fills the container. Both loaders clear the container, set its Key to the path and build
 * a fresh parameter list and unit infos. XML files are read into a retained XmlDocument, which
 * GetXml and Save later rebuild from the container and write back to the same path. .PAR files are
 * read through ParFile and turned into menus, comments and parameters, and SetOs32Data attaches
 * another container's information to this one.
 */
using System;
using System.Xml;
using System.IO;

namespace melleria.Os32PlugIns.ParameterFile
{
    /// <summary>
    /// A file entry object contains a file container Os32Data,
    /// which contains all Os32 informations for the device, defined in the file.
    /// The information will be shared between the plugin, device-object and
    ///  other display components.
    ///  It is possible, that more parameter files, with different pathes
    ///  are representive for one device.
    ///  The file-object ensures, that all this informations referees to
    ///   the same device logical unit in the Os32.
    /// </summary>
    public class FileEntry
    {
        #region datamembers
        /// <summary>
        /// Only UpdatePath sets this, and Save writes to it. The FullFilePath property instead
        /// reads the container's Key, which UpdatePath and both loaders set to the same string.
        /// </summary>
        string _FullFilePath = String.Empty;
        string _FileDirectory = String.Empty;
        string _FileName = String.Empty;
        string _FileExtension = String.Empty;
        string _FileWithoutExtension = String.Empty;
        /// <summary>
        /// Stays cUnknownFile for an empty path or for any extension other than .xml or .par, which
        /// are compared without regard to case.
        /// </summary>
        eFileType _FileType = eFileType.cUnknownFile;
        /// <summary>
        /// Created once per entry and never reassigned. The loaders and SetOs32Data only change its
        /// members, so a reference obtained from the Os32Data property still points to this entry's
        /// container after a reload.
        /// </summary>
        Os32DataBase _Os32Data = new Os32DataBase();
        #endregion
        #region properties
        /// <summary>
        /// Kept between LoadXml and Save, so the document that was read is the one written back.
        /// GetXml replaces its whole content before each save.
        /// </summary>
        XmlDocument _xmlDoc = new XmlDocument();
        /// <summary>
        /// returns the full path of the file
        /// </summary>
        public string FullFilePath {get { return _Os32Data.Key; }}
        /// <summary>
        /// returns the directory reference of the file
        /// </summary>
        public string FileDirectory {get { return _FileDirectory; }}
        /// <summary>
        /// returns the name of the file
        /// </summary>
        public string FileName{ get { return _FileName; } }
        /// <summary>
        /// returns the extension of the file
        /// </summary>
        public string FileExtension     { get { return _FileExtension; } }
        /// <summary>
        /// Uses the file name without its last extension, so "a.b.par" gives "a.b".
        /// </summary>
        public string FileWithoutExtension { get { return _FileWithoutExtension; }}
        public eFileType FileType { get { return _FileType; } }
        
        /// <summary>
        /// tests if the Os32Data informationscontainer is empty.
        /// an object isEmpty, if no pointers are given to any other Os32Data
        /// information objects.
        /// </summary>
        public bool IsEmpty { get { return (_Os32Data.IsEmpty); } }
        
        /// <summary>
        /// returns the Os32DtaBase container of this file
        /// </summary>
        public Os32DataBase Os32Data
        {
            get { return (_Os32Data); }
        }
       #endregion
        #region common methodes
        #region Os32Data-connetionmethodes
        
        /// <summary>
        /// connects all Os32Data informations with a given Os32DataBase object.
        /// If the given Os32DataBase object is null, all informationpointers
        /// point to NULL.
        /// </summary>
        public void SetOs32Data(Os32DataBase Os32Data)
        {
            // Only the four information members are taken over. The container object itself, its
            // Parent and its Key stay those of this file. Passing null detaches all four.
            if (Os32Data != null)
            {
                _Os32Data.Inputs = Os32Data.Inputs;
                _Os32Data.Outputs = Os32Data.Outputs;
                _Os32Data.ParameterListe = Os32Data.ParameterListe;
                _Os32Data.UnitInfos = Os32Data.UnitInfos;
            }
            else
            {
                _Os32Data.Inputs = null;
                _Os32Data.Outputs = null;
                _Os32Data.ParameterListe = null;
                _Os32Data.UnitInfos = null;
            }
        }
        #endregion
        #endregion
        #region constructors
        /// <summary>
        /// Leaves the path fields empty and the type unknown. The Parent link lets the container
        /// reach back to this entry.
        /// </summary>
        public FileEntry()
        {
            _Os32Data.Parent = this;
        }
        /// <summary>
        /// This constructor takes the path and file and initialize the
        /// Os32Data information container with the information from the file, depending
        /// on the file extension.
        /// </summary>
        public FileEntry(string FullFilePath)
        {
            _Os32Data.Parent = this;
            // An empty path skips both UpdatePath and loading, so the entry keeps an empty
            // container.
            if (FullFilePath == String.Empty)
            {
                _FileType = eFileType.cUnknownFile;
            }
            else
            {
                // UpdatePath already sets the type from the extension; the switch below sets it
                // again and picks the loader. The loader's result is discarded here, so a missing
                // or unreadable file still produces an entry, with its path and type set.
                UpdatePath(FullFilePath);
                switch (_FileExtension.ToUpper())
                {
                    case ".XML":
                        _FileType = eFileType.cXmlFile;
                        LoadXml(FullFilePath);
                        break;
                    case ".PAR":
                        _FileType = eFileType.cParFile;
                        LoadPar(FullFilePath);
                        break;
                    default:
                        _FileType = eFileType.cUnknownFile;
                        break;
                }
            }
        }
        #endregion
        #region file methodes
        /// <summary>
        /// Updates the file path and extracts the directory reference, name, extension, ...
        /// The file type will be defined, depending on the extension
        /// </summary>
        public void UpdatePath(string FullFilePath)
        {
            _FileDirectory = System.IO.Path.GetDirectoryName(FullFilePath);
            _FileName = System.IO.Path.GetFileName(FullFilePath);
            _FileExtension = System.IO.Path.GetExtension(FullFilePath);
            _FileWithoutExtension = System.IO.Path.GetFileNameWithoutExtension(FullFilePath);
            _FullFilePath = FullFilePath;
            // Setting Key and _FullFilePath to the same string here is what makes FullFilePath and
            // Save refer to the same file.
            _Os32Data.Key = FullFilePath;

            switch (_FileExtension.ToUpper())
            {
                case ".XML":
                    _FileType = eFileType.cXmlFile;
                    break;
                case ".PAR":
                    _FileType = eFileType.cParFile;
                    break;
                default:
                    _FileType = eFileType.cUnknownFile;
                    break;
            }
        }
        #endregion
        #region Xml-file

        /// <summary>
        /// Removes the top-level nodes one at a time from the front until none remain. Each removal
        /// shifts the next child to index 0.
        /// </summary>
        public void ClearXml()
        {
            if (_xmlDoc.ChildNodes.Count > 0)
            {
                while (_xmlDoc.ChildNodes.Count > 0)
                {
                    XmlNode tmp = _xmlDoc.ChildNodes[0];
                        _xmlDoc.RemoveChild(tmp);
                }
            }
        }

        /// <summary>
        /// Reloads from the path last set by UpdatePath.
        /// </summary>
        public bool LoadXml()
        {
            return LoadXml(_FullFilePath);
        }

        public bool LoadXml(string FullFilePath)
        {
            try
            {
                // A missing file returns false before anything changes.
                FileInfo file = new FileInfo(FullFilePath);
                if (!file.Exists)
                {
                    return false;
                }
                // The document is parsed before the path is updated, so a parse error returns
                // false with the path fields and the container unchanged.
                _xmlDoc.Load(FullFilePath);
                if (!FullFilePath.Equals(_FullFilePath))
                {
                    UpdatePath(FullFilePath);
                }
                _FileType = eFileType.cXmlFile;
                // From here the old content is gone. An exception inside the container's own
                // LoadXml still returns false, but leaves the container cleared or only partly
                // filled.
                _Os32Data.Clear();
                _Os32Data.Key = FullFilePath;
                // Both lists are created with the container as their parent before the container
                // reads the document element into them.
                _Os32Data.ParameterListe = new melleria.Os32PlugIns.ParameterInfo.ParameterListeBase("ParameterList",_Os32Data);
                _Os32Data.UnitInfos = new melleria.Os32PlugIns.UnitInfo.UnitInfosBase("UnitInfos",_Os32Data);
                XmlNode Node = _xmlDoc.DocumentElement;
                _Os32Data.LoadXml(Node);
                return true;
            }
            catch (Exception x)
            {
                string Error = x.Message;
                return false;
            }
        }

        public XmlNode GetXml()
        {
            XmlDeclaration xmldecl;
            xmldecl = _xmlDoc.CreateXmlDeclaration("1.0", "utf-8", "yes");
            // The output node is built with _xmlDoc as its owner document, which AppendChild
            // requires. It is created before RemoveAll clears the old content, and the declaration
            // is then placed in front of it.
            XmlNode xmlOut = _Os32Data.GetXml(_xmlDoc);
            _xmlDoc.RemoveAll();
            _xmlDoc.AppendChild(xmlOut);
            _xmlDoc.InsertBefore(xmldecl, xmlOut);
            return (xmlOut);

        }

        /// <summary>
        /// Rebuilds the document from the current container, then writes it to the path last set by
        /// UpdatePath, replacing that file.
        /// </summary>
        public void Save()
        {
            GetXml();
            _xmlDoc.Save(_FullFilePath);
        }
        #endregion
        #region Par-file
        public bool LoadPar()
        {
            return LoadPar(_FullFilePath);
        }

        public bool LoadPar(string FullFilePath)
        {
            // Unlike LoadXml, this takes over the new path before the file is read. A failed read
            // therefore leaves the new path in place with the old content.
            if (!FullFilePath.Equals(_FullFilePath))
            {
                UpdatePath(FullFilePath);
            }


            ParFile ParFile = new ParFile();
            bool bResult = ParFile.LoadFile(FullFilePath);
            if(bResult == false)
            {
                return false;
            }
            // Clearing happens only after ParFile has read the file successfully.
            _Os32Data.Clear();

            _Os32Data.Key = FullFilePath;
            ParFileHeadLine ParHeadline = ParFile.HeadLine;
            // Nothing from a parameter file fills inputs or outputs, so both are detached.
            _Os32Data.Outputs = null;
            _Os32Data.Inputs = null;
            OperatorInformation info = _Os32Data.OperatorInfo;
            info.Comment = ParHeadline.Kommentar;
            // Unlike in LoadXml, UnitInfos and the parameter list are built here without a parent.
            // The head line's standard program and program are written into the unit info children
            // keyed "98" and "99".
            _Os32Data.UnitInfos = new melleria.Os32PlugIns.UnitInfo.UnitInfosBase("UnitInfos");
            melleria.Os32PlugIns.UnitInfo.UnitInfosBase UnitInfo = _Os32Data.UnitInfos;
            UnitInfo.Children["98"].Value = ParHeadline.Standard_Program;
            UnitInfo.Children["99"].Value = ParHeadline.Program;
            _Os32Data.ParameterListe = new melleria.Os32PlugIns.ParameterInfo.ParameterListeBase("ParameterList");
            melleria.Os32PlugIns.ParameterInfo.ParameterListeBase Parameteres = _Os32Data.ParameterListe;
            melleria.Os32PlugIns.ParameterInfo.Menubase Menu = null;
            melleria.Os32PlugIns.ParameterInfo.ParameterBase Parameter = null;
            melleria.Os32PlugIns.ParameterInfo.KommentarBase Comment = null;

            // True while the previous entry was a menu comment line. Blank, parameter and all
            // other entries clear it.
            bool bHeadline = false;
            
            // Entries become menus in file order. A comment line that comes first, or follows any
            // non-comment entry, opens a new menu keyed by the current menu count. Further comment
            // lines directly after it become that menu's comments. For example, comment "A",
            // comment "x", parameter p1, blank line, comment "B" gives menu 0 "A" holding comment
            // "x" and p1, and menu 1 "B".
            foreach (ParFileEntry ParFileEntry in ParFile.Entries)
            {
                switch(ParFileEntry.ParEntryType)
                {
                    case eParEntryType.cMenuCommentEntry:
                        if (!bHeadline)
                        {
                            bHeadline = true;
                            Menu = new melleria.Os32PlugIns.ParameterInfo.Menubase(ParFileEntry.Name, Parameteres.Menues.Count, null);
                            Menu.Text = ParFileEntry.Name;
                            Parameteres.Menues.Add(Parameteres.Menues.Count, Menu);
                        }
                        else
                        {
                        if(Menu !=null)
                            {
                            Comment = new melleria.Os32PlugIns.ParameterInfo.KommentarBase();
                            Comment.Text = ParFileEntry.Name;
                            // Comments are keyed by the menu's comment count at the moment each
                            // one is added.
                            Comment.Key = Menu.Kommentare.Count;
                            Menu.Kommentare.Children.Add(Comment.Key, Comment);
                            }
                        }
                        break;
                    case eParEntryType.cBlankLineEntry:
                        bHeadline = false;
                        break;
                    case eParEntryType.cParameterEntry:
                        bHeadline = false;
                        // Parameter lines that appear before the first menu line are dropped.
                        if(Menu !=null)
                        {
                            melleria.Os32PlugIns.ParameterInfo.ParametersBase Parameters = Menu.Parameters;
                            Parameter = new melleria.Os32PlugIns.ParameterInfo.ParameterBase(ParFileEntry.Name, "", Parameters);
                            // A parameter is added only when its code passes IsCode and no
                            // parameter with that code already exists in this menu. When codes are
                            // duplicated, the first line wins.
                            if (Parameter.Code.IsCode(ParFileEntry.Code))
                            {
                                if(!(Parameters.Exist(ParFileEntry.Code)))
                                {
                                    Parameter.Value = ParFileEntry.Value;
                                    Parameter.Minimum = ParFileEntry.Minimum;
                                    Parameter.Maximum = ParFileEntry.Maximum;
                                    Parameter.Zeichen = ParFileEntry.Zeichen;
                                    Parameter.Stellen = ParFileEntry.Stellen;
                                    Parameter.Code.Value = ParFileEntry.Code;
                                    Parameters.Add(Parameter);
                                }
                            }
                        }
                        break;
                    default:
                        bHeadline = false;
                        break;
                }
            }
            // Always true here, because a failed read has already returned.
            return bResult;
        }
        #endregion
    }
}
