/*
 * Builds and holds the set of tool groups from the "Tools" XML element, one ToolGroup per distinct
 * tool name. ReadXml clears earlier content, requires a Name attribute on the element and routes
 * each "Tool" child to the group of that name, creating the group with a subfolder of Directory
 * when the name is first seen. ClearUp removes faulty tools group by group, GetNewerTool looks a
 * group up by name, and ConvertToExternalTools gathers the newest version of each group. Directory
 * must be set before ReadXml for groups to receive folders.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml;

namespace melleria.DownloadTool
{
    public class ToolGroups
    {
        public string Name { get { return _Name; } }

        
        public bool IsEmpty { get { return _IsEmpty; } }

        #region PublicProperty
        public LocalSource Parent
        {
            get { return _Parent; }
            set { _Parent = value; }
        }

        /// <summary>
        /// Only ReadXml reads this, so setting it afterwards does not reach groups already created.
        /// </summary>
        public System.IO.DirectoryInfo Directory
        {
            get { return _Directory; }
            set { _Directory = value; }
        }
        public Dictionary<string, ToolGroup> List { get { return _List; } }
        #endregion PublicProperty

        #region FieldPrivate
        private string _Name = "";
        private bool _IsEmpty =  true;
        private LocalSource _Parent = null;

        private System.IO.DirectoryInfo _Directory = null;

        private Dictionary<string, ToolGroup> _List =
            new Dictionary<string, ToolGroup>();

        private Func<string, bool> _Logging = null; 
        #endregion FieldPrivate

        public ToolGroups()
        {
        }

        public bool ReadXml(System.Xml.XmlNode PNode)
        {
            OnLogging("--> ToolGroups.ReadXml() ");
            // Clearing happens before the checks, so even a rejected element leaves the collection
            // empty.
            _IsEmpty = true;
            _List.Clear();
            if (PNode == null)
            {
                return false;
            }
            System.Xml.XmlAttribute xmlAttribute1 = GetAttributeNode(PNode, "Name");
            if (xmlAttribute1 == null)
            {
                return false;
            }
            if (string.IsNullOrEmpty(xmlAttribute1.Value)) 
            {
                return false;
            }
            // The element's own Name is stored but plays no part in keying the groups.
            _Name = xmlAttribute1.Value;
            OnLogging("----> name = " + _Name);


            // Children other than "Tool", and Tool entries without a non-empty Name, are skipped
            // silently.
            foreach (XmlNode child in PNode.ChildNodes)
            {
                switch (child.Name)
                {
                    case "Tool":
                        xmlAttribute1 = GetAttributeNode(child, "Name");
                        if (xmlAttribute1 == null)
                        {
                            break;
                        }
                        if (string.IsNullOrEmpty(xmlAttribute1.Value))
                        {
                            break;
                        }
                        OnLogging("----> tool entry >" + xmlAttribute1.Value + "< found ");
                        if (_List.ContainsKey(xmlAttribute1.Value))
                        {
                            OnLogging("------> is in list ");
                            ToolGroup toolGroup = _List[xmlAttribute1.Value];
                            // The return value is ignored, so a rejected version, whether
                            // duplicate, misnamed or faulty, is simply not added.
                            toolGroup.ReadXml(child);
                        }
                        else
                        {
                            OnLogging("------> new entry ");
                            ToolGroup toolGroup = new ToolGroup();
                            toolGroup.Logging = _Logging;
                            // A group is created only when its first entry parses; a faulty first
                            // entry is dropped, and the next entry with that name tries again.
                            if (!toolGroup.ReadXml(child))
                            {
                                OnLogging("--------> DATA COULD NOT READED ");
                                break;
                            }
                            OnLogging("--------> newgroup.Name = " + toolGroup.Name);
                            toolGroup.Parent = this;
                            if (_Directory != null)
                            {
                                // For example, Directory "Updates" and tool name "Viewer" give
                                // "Updates\Viewer"; assigning it also resolves the file of the
                                // tool just read.
                                toolGroup.Directory = new DirectoryInfo(System.IO.Path.Combine(_Directory.FullName, xmlAttribute1.Value));
                            }
                            _List.Add(toolGroup.Name, toolGroup);

                        }
                        break;
                }
            }
            OnLogging("----> Number of Entries = " + _List.Count);
            // IsEmpty turns false as soon as one group holds a tool; the method still returns true
            // when no group was read.
            foreach (var item in _List.Values)
            {
                if (!item.IsEmpty)
                {
                    _IsEmpty = false;
                    break;
                }
            }
            OnLogging("--> ToolGroups.ReadXml() ");
            return true;
        }

        private System.Xml.XmlAttribute GetAttributeNode(System.Xml.XmlNode Root, string Name)
        {
            foreach (XmlAttribute att in Root.Attributes)
            {
                if (att.Name == Name)
                {
                    return att;
                }
            }
            return null;
        }
        /// <summary>
        /// Groups emptied by their own ClearUp stay in the list, and this method only clears
        /// IsEmpty when some group still holds tools.
        /// </summary>
        public void ClearUp() 
        {
            foreach (var item in _List.Values)
            {
                item.ClearUp();
            }
            foreach (var item in _List.Values)
            {
                if (!item.IsEmpty)
                {
                    _IsEmpty = false;
                    break;
                }
            }
        }
        

        /// <summary>
        /// Name must match a group key exactly under the dictionary's default case-sensitive
        /// comparison, and both arguments must be non-empty.
        /// </summary>
        public Tool GetNewerTool(string Name, string Version)
        {
            if (string.IsNullOrEmpty(Name)) {
                return null;
            }
            if (string.IsNullOrEmpty(Version)) {
                return null;
            }
            if (!_List.ContainsKey(Name)) {
                return null;
            }
            ToolGroup group = _List[Name];
            return group.GetNewerTool(Version);
        }
        public ExternalTools ConvertToExternalTools() 
        {
            ExternalTools TheTools = new ExternalTools(this);
            foreach (var item in _List.Values)
            {
                ExternalTool Tool = item.ConvertToExternalTool();
                if (Tool == null) {
                    continue;
                }
                string name = Tool.Name;
                if (string.IsNullOrEmpty(name)) {
                    continue;
                }
                if (TheTools.Children.ContainsKey(name)) {
                    continue;
                }
                TheTools.Children.Add(name, Tool);
            }
            return TheTools;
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
    }
}
