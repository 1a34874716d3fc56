/*
 * Reads an update description file and builds an UpdateListe from the child nodes of its Update
 * element. Each child is parsed into an UpdateEntry that shares this instance's XML helper.
 * Entries named Monitor, OsSpecialData, OsFreeParameter or OsBaseParameter get a target directory
 * formed from the update directory and their relative path and are added; all others are dropped.
 * UpdateListe holds nothing until Load has run.
 */
using System;

using System.IO;
using System.Xml;

using melleria.Update;

namespace melleria.Update
{
    public class OsUpdateInformation
    {
        #region Public Properties
        /// <summary>
        /// das File, von der aus die Informationen kommen 
        /// </summary>
        public FileInfo FileInfo { get { return _FileInfo; } }

        /// <summary>
        /// Directory der Update-Informationen
        /// </summary>
        public DirectoryInfo UpdateDirectory { get { return _UpdateDirectory; } }

        /// <summary>
        /// Liste der möglichen Updatmöglichkeiten bestimmter Devices (Monitor, OsSpecialData, Parameter...)
        /// </summary>
        public UpdateListe UpdateListe { get { return _UpdateListe; } }

        #endregion

        #region Variables
        private FileInfo _FileInfo = null;

        private DirectoryInfo _UpdateDirectory = null;

        /// <summary>
        /// Passed by reference into every UpdateEntry, so all entries read from the document loaded
        /// here.
        /// </summary>
        private XmlHelperClass _xmlHelper = new XmlHelperClass();

        private UpdateListe _UpdateListe = new UpdateListe();
        #endregion

        #region Variables Instanz
        /// <summary>
        /// Uri zur Instanz
        /// </summary>
        private Uri _Uri = null;
        public Uri Uri { get { return _Uri; } }


        private string _UrlString = "";
        public string UrlString { get { return _UrlString; } }

        /// <summary>
        /// Zeichenkette der Uri
        /// </summary>
        private string _UriPaths = "";
        public string UriPaths { get { return _UriPaths; } }

        private DirectoryInfo _TargetDirectory = null;
        public DirectoryInfo TargetDirectory { get { return _TargetDirectory; } }

        private GetUpdateUrl _DownloadSource = null;
        public GetUpdateUrl DownloadSource { get { return _DownloadSource; } }

        #endregion




        #region Public Costructors
        public OsUpdateInformation()
        {
        }
        #endregion

        #region Methoden
        public bool Load(FileInfo fileinfo, DirectoryInfo UpdateDirectory)
        {
            if (fileinfo == null) return false;
            if (!fileinfo.Exists) return false;

            _FileInfo = fileinfo;
            // Used as the base for the target directory of every accepted entry.
            _UpdateDirectory = UpdateDirectory;

            // The list is cleared before parsing, so a load that fails afterwards leaves it empty.
            _UpdateListe.Clear();
            if (!_xmlHelper.LoadxmlDoc(fileinfo)) return false;

            // DocumentElement in xmlHelper
            XmlNode root = _xmlHelper.xmlDoc.DocumentElement;

            // "Update"
            XmlNode updateNode = _xmlHelper.GetNode(root, "Update");
            if (updateNode == null) return false;

            // die einzelnen Möglichkeiten auslesen
            foreach (XmlNode childNode in updateNode.ChildNodes)
            {
                UpdateEntry e = new UpdateEntry(ref _xmlHelper);
                // Entries whose Load fails, e.g. for lack of a required attribute, are skipped
                // without stopping the loop.
                if (e.Load(childNode))
                {
                    // Names are matched ignoring case, so monitor and MONITOR select the same
                    // branch.
                    switch (e.Name.ToUpperInvariant())
                    {
                        case @"MONITOR":
                            // Verzeichnis ebenfalls für den Update und (vorher) Download einstellen
                            DirectoryInfo monitordir = new DirectoryInfo(_UpdateDirectory.FullName + @"\" + e.RelativePath);
                            e.SetTargetDirectory(monitordir);

                            // UpdateListe rejects a key already present, so the first entry with a
                            // given key is kept; the return value is not checked.
                            _UpdateListe.Add(e);
                            break;

                        case @"OSSPECIALDATA":
                            // Verzeichnis ebenfalls für den Update und (vorher) Download einstellen
                            DirectoryInfo dirOsSpecialData = new DirectoryInfo(_UpdateDirectory.FullName + @"\" + e.RelativePath);
                            e.SetTargetDirectory(dirOsSpecialData);

                            _UpdateListe.Add(e);
                            break;

                        case @"OSFREEPARAMETER":
                            // Verzeichnis ebenfalls für den Update und (vorher) Download einstellen
                            DirectoryInfo dirOsFreeParameter = new DirectoryInfo(_UpdateDirectory.FullName + @"\" + e.RelativePath);
                            e.SetTargetDirectory(dirOsFreeParameter);

                            _UpdateListe.Add(e);
                            break;

                        case @"OSBASEPARAMETER":
                            // Verzeichnis ebenfalls für den Update und (vorher) Download einstellen
                            DirectoryInfo dirOsBaseParameter = new DirectoryInfo(_UpdateDirectory.FullName + @"\" + e.RelativePath);
                            e.SetTargetDirectory(dirOsBaseParameter);

                            _UpdateListe.Add(e);
                            break;
                    }
                }
            }

            // True is returned even when no child produced an entry.
            return true;
        }
        #endregion
    }
}
