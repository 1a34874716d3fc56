/*
 * Holds all versions of one tool, keyed by their version text, and picks which of them to offer
 * for a given installed version. ToolGroups calls ReadXml once per matching XML element; the first
 * element fixes the group name, and later ones must carry the same name. Directory assignments are
 * passed on to every contained Tool so each resolves its file, and ClearUp drops tools flagged
 * faulty. GetNewerTool and ConvertToExternalTool choose the highest version above a given one,
 * switching to the version named in DependingOn while that one is still above the installed
 * version.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace melleria.DownloadTool
{
    /// <summary>
    /// Repräsentiert die Gruppe von Toolss mit gemeinsamen Namens, aber mit unterschiedlicher Version
    /// </summary>
    public class ToolGroup
    {

        #region PublicPtoperty
        public string Name { get { return _Name; } }

        /// <summary>
        /// Keyed by the exact version text, so "1.0" and "1.0.0" are separate entries.
        /// </summary>
        public Dictionary<string, Tool> List { get { return _List; } }
        
        public bool IsEmpty { get { return _IsEmpty; } }

        public ToolGroups Parent
        {
            get { return _Parent; }
            set { _Parent = value; }
        }

        /// <summary>
        /// Each tool gets its own DirectoryInfo built from the group's path, and setting it re-runs
        /// the file check of every tool already present.
        /// </summary>
        public System.IO.DirectoryInfo Directory
        {
            get { return _Directory; }
            set
            {
                _Directory = value;
                foreach (var item in _List.Values)
                {
                    if (_Directory == null)
                    {
                        item.Directory = null;
                    }
                    else
                    {
                        item.Directory = new DirectoryInfo(_Directory.FullName);
                    }
                }
            }
        }
        #endregion Properties

        #region FieldPrivate
        private string _Name = "";
        private Dictionary<string, Tool> _List =
            new Dictionary<string, Tool>();

        private bool _IsEmpty = true;

        private ToolGroups _Parent = null;

        private System.IO.DirectoryInfo _Directory = null;
       
        private Func<string, bool> _Logging = null; 
        #endregion FieldPrivate


        
        public ToolGroup()
        {
        }

        public bool ReadXml(System.Xml.XmlNode PNode)
        {
            OnLogging("--> ToolGroup.ReadXml()");
            if (PNode == null)
            {
                return false;
            }
            // xml kennt den Namen schon
            // prüfen ob es der bekannte ist
            System.Xml.XmlAttribute xmlAttribute1 = GetAttributeNode(PNode, "Name");
            if (xmlAttribute1 == null) {
                return false;
            }
            if (string.IsNullOrEmpty(xmlAttribute1.Value)) {
                return false;
            }
            // The first tool read names the group; later ones with a different Name are rejected,
            // so one group never mixes names.
            if (_List.Count == 0)
            {
                _Name = xmlAttribute1.Value;
            }
            else
            {
                if (!this._Name.Equals(xmlAttribute1.Value)) {
                    return false;
                }
            }


            Tool item = new Tool();
            item.Logging = _Logging;
            // A tool that fails its own parsing checks is not added, and the group stays
            // unchanged.
            if (!item.ReadXml(PNode)) {
                return false;
            }
            OnLogging("----> New Tool");
            OnLogging("------> Tool.Name = " + item.Name);
            OnLogging("------> Tool.FullName = " + item.FullName);
            OnLogging("------> Tool.Version = " + item.VersionString);
            OnLogging("------> Tool.FileName = " + item.FileName);
            OnLogging("------> Tool.InstallationType = " + item.InstallationType.ToString());
            OnLogging("------> Tool.SetupProgram = " + item.SetupProgram);
            OnLogging("------> Tool.DependingOn = " + item.DependingOn);
            OnLogging("------> Tool.Size = " + item.Size);
            OnLogging("------> Tool.Hash = " + item.Hash);
              
            // A repeated version text is rejected and the first entry stays in place, though its
            // details have already been logged.
            if (_List.ContainsKey(item.VersionString)) {
                return false;
            }
            item.Parent = this;
            // While the group has no directory yet, as when ToolGroups reads its first entry, this
            // passes null; the later Directory assignment on the group then resolves the file.
            item.Directory = _Directory;
            _List.Add(item.VersionString, item);
            _IsEmpty = false;
            OnLogging("--> ToolGroup.ReadXml()");
            return true;
        }

        private System.Xml.XmlAttribute GetAttributeNode(System.Xml.XmlNode Root, string Name)
        {
            foreach (System.Xml.XmlAttribute att in Root.Attributes)
            {
                if (att.Name == Name)
                {
                    return att;
                }
            }
            return null;
        }

        /// <summary>
        /// Finds the highest version strictly above OldVersion; for example, versions 1.0, 1.2 and
        /// 2.0 with OldVersion "1.1" give 2.0. If that tool names another version text in
        /// DependingOn, that tool is returned instead while it is still above OldVersion, and a
        /// DependingOn value not in the list yields null. The chosen tool is compared with
        /// OldVersion so its IsNewer flag is set. Empty or unparseable OldVersion gives null.
        /// </summary>
        public Tool GetNewerTool(string OldVersion)
        {
            if (string.IsNullOrEmpty(OldVersion))
            {
                return null;
            }
            System.Version Version;
            if (!System.Version.TryParse(OldVersion, out Version))
            {
                return null;
            }
            Tool SearchedTool = null;
            // Faulty tools take part as well unless ClearUp has removed them first.
            foreach (var item in _List.Values)
            {
                if (SearchedTool == null)
                {
                    if (item.Version > Version)
                    {
                        SearchedTool = item;
                    }
                }
                else
                {
                    if (item.Version > SearchedTool.Version)
                    {
                        SearchedTool = item;
                    }
                }
            }
            if (SearchedTool == null)
            {
                return null;
            }
            if (string.IsNullOrEmpty(SearchedTool.DependingOn)) 
            {
                SearchedTool.CompareTo(OldVersion);
                return SearchedTool;
            }
            if (!_List.ContainsKey(SearchedTool.DependingOn))
            {
                return null;
            }
            Tool DependendTool = _List[SearchedTool.DependingOn];
            // For example, 2.0 depending on "1.5" with OldVersion "1.1": 1.5 is above 1.1, so 1.5
            // is returned; with OldVersion "1.6" the 2.0 tool is returned.
            if(DependendTool.Version>Version){
                DependendTool.CompareTo(OldVersion);
                return DependendTool;
            }
            SearchedTool.CompareTo(OldVersion);
            return SearchedTool;
        }
        public ExternalTool ConvertToExternalTool()
        {
            return ConvertToExternalTool("0.0.0.0");
        }
        public ExternalTool ConvertToExternalTool(string OldVersion)
        {
            Tool LatestTool = GetNewerTool(OldVersion);
            if (LatestTool == null)
                return null;
            // Unlike Tool.ConvertToExternalTool, the newer and same-age flags are not passed here.
            ExternalTool EXTool = new ExternalTool(LatestTool.Name, LatestTool.FullName, 
                LatestTool.VersionString, LatestTool.Size, LatestTool.Hash, LatestTool);
            EXTool.FileName = LatestTool.FileName;
            return EXTool;
        }
        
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
        public void ClearUp()
        {
            int ListCount = _List.Keys.Count;
            if (ListCount == 0) {
                return;
            }
            // Keys are copied to an array first because removing entries while enumerating the
            // dictionary's key collection would throw.
            string[] keys = new string[ListCount];
            _List.Keys.CopyTo(keys, 0);
            for (int i = 0; i < keys.Length; i++)
            {
                string curKey = keys[i];
                if (_List.ContainsKey(curKey)) {
                    if (_List[curKey].IsFaulty) {
                        _List.Remove(curKey);
                    }
                }
            }
            // Recomputed after removal, so a group whose tools were all faulty reports itself
            // empty.
            if (_List.Count == 0)
            {
                _IsEmpty = true;
            }
            else
            {
                _IsEmpty = false;
            }
        }
    }
}
