/*
 * Loads an XML configuration file and builds from it the tree of tool groups, which then answers
 * which tool version is newer than a given one. LoadConfigFile records the file, points the
 * ToolGroups at the file's folder and hands the first "Tools" element under the document root to
 * ToolGroups.ReadXml. GetNewerTool only forwards to that tree. The Logging delegate is copied into
 * the tree when set, so assign it before loading if groups and tools should receive it.
 */
using System;
using System.IO;
using System.Xml;

namespace melleria.DownloadTool
{
    /// <summary>
    /// Reperzentiert die Lokale PC-Quelle für die Updats von
    /// </summary>
    public class LocalSource
    {

        #region Properties
        public System.IO.FileInfo ConfigFile { get { return _ConfigFileInfo; } }
        /// <summary>
        /// OS60Tools
        /// </summary>
        public ToolGroups ToolList { get { return _ToolList; } }
        #endregion Properties

        #region FieldPrivate
        private FileInfo _ConfigFileInfo = null;
        private ToolGroups _ToolList = new ToolGroups();
        private System.Xml.XmlDocument _xmlDoc = new XmlDocument();
        private System.Xml.XmlNode RootNode = null;
        private Func<string, bool> _Logging = null;
        #endregion FieldPrivate
        public LocalSource()
        {
            // Back-reference so the group collection can reach this source.
            _ToolList.Parent = this;
        }

        #region PublicMethods
        public bool LoadConfigFile(System.IO.FileInfo ConfigFile)
        {
            OnLogging("--> LocalSource.LoadConfigFile()");
            if (ConfigFile == null) {
                return false;
            }
            if (!ConfigFile.Exists) {
                return false;
            }
            _ConfigFileInfo = ConfigFile;
            // The directory is set before parsing because ToolGroups.ReadXml derives each group's
            // folder from it; set afterwards, groups created during parsing would get no folder.
            _ToolList.Directory = new DirectoryInfo( _ConfigFileInfo.Directory.FullName);
            _xmlDoc.Load(ConfigFile.FullName);
            RootNode = _xmlDoc.DocumentElement;
            if (RootNode != null) {
                return ParseOs60(RootNode);
            }
            // A document with no root element yields true with an empty tool list.
            return true;
        }
        private bool ParseOs60(System.Xml.XmlNode PNode)
        {
            OnLogging("--> LocalSource.ParseOs60()");
            // Only the first "Tools" child is read, and its result ends the search; a root without
            // one still returns true.
            foreach (XmlNode child in PNode.ChildNodes)
            {
                switch (child.Name)
                {
                    case "Tools":
                        return _ToolList.ReadXml(child);
                }
            }
            return true;
        }
        public Tool GetNewerTool(string Name, string Version)
        {
            return _ToolList.GetNewerTool(Name, Version);         
        }
        #endregion PublicMethods

        #region Properties
        /// <summary>
        /// Setzt oder liefert die Delegate die bei 
        /// </summary>
        public Func<string, bool> Logging
        {
            get { return _Logging; }
            set
            {
                _Logging = value;
                // Only the collection receives the delegate here; groups and tools take it when
                // ToolGroups.ReadXml creates them, so a later change does not reach ones already
                // built.
                _ToolList.Logging = _Logging;
            }
        }


        #endregion Properties

        /// <summary>
        /// Übermittelt der Hauptanwendung die daten zur Anwendung
        /// </summary>
        /// <param name="text">Daten die zur Anwendung übergenen werden</param>
        private bool OnLogging(string text)
        {
            if (Logging == null)
            {
                return true;
            }
            return Logging(text);
        }
    }



}
