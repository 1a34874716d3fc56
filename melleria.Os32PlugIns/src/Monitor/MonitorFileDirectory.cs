/*
 * Manages one subfolder of a MonitorFileList's directory together with its MonitorFile entries,
 * keyed by upper-cased name. Load reads a Family XML node, takes the folder name from its Name
 * attribute, creates the folder, and loads each Firmware child through MonitorFile.LoadXml,
 * passing this directory as owner. GetFamilyNode turns the entries back into a Family element. The
 * Parent must already have a DirectoryInfo before Load or the named constructor can place the
 * folder.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.IO;

namespace melleria.Os32PlugIns.Monitor
{
    public class MonitorFileDirectory
    {
        public string Name
        {
            get { return _Name; }
        }

        public SortedDictionary<string, MonitorFile> MonitorFiles
        {
            get { return _MonitorFiles; }
        }

        public DirectoryInfo DirectoryInfo
        {
            get { return _DirectoryInfo; }
        }

        public MonitorFileList Parent
        {
            get { return _Parent; }
        }

        string _Name = "MonitorFileDirectory";

        SortedDictionary<string, MonitorFile> _MonitorFiles = new SortedDictionary<string, MonitorFile>();

        DirectoryInfo _DirectoryInfo = null;

        MonitorFileList _Parent = null;

        MonitorXmlHelper _XmlHelper = new MonitorXmlHelper();

        XmlDocument _xmlDoc = new XmlDocument();



		public MonitorFileDirectory():base()
		{
		}
        public MonitorFileDirectory(MonitorFileList Parent):base()
        {
            _Parent = Parent;
        }
        /// <summary>
        /// Name and Parent are always stored. DirectoryInfo is built only when the parent folder
        /// exists; otherwise it stays null. The result of BuildDirectoryInfo is not checked here.
        /// </summary>
        public MonitorFileDirectory(string Name, MonitorFileList Parent)
            : base()
        {
            _Name = Name;
            _Parent = Parent;

            if (Parent == null)
            {
                return;
            }

            if (Parent.DirectoryInfo == null)
            {
                return;
            }

            if (!Parent.DirectoryInfo.Exists)
            {
                return;
            }

            BuildDirectoryInfo(Name, Parent.DirectoryInfo);
        }

        /// <summary>
        /// Combines Parent.DirectoryInfo's path with Name and creates the folder if it is missing.
        /// Any file-system exception becomes false, and _DirectoryInfo may already point at the
        /// uncreated path.
        /// </summary>
        bool BuildDirectoryInfo(string Name, DirectoryInfo ParentDirectory)
        {
            if (string.IsNullOrEmpty(Name))
            {
                return false;
            }

            if (ParentDirectory == null) 
            { 
                return false; 
            }

            if (!ParentDirectory.Exists) 
            { 
                return false;
            }

            try
            {
                string FullPath = Path.Combine(Parent.DirectoryInfo.FullName, Name);

                _DirectoryInfo = new DirectoryInfo(FullPath);

                if (!_DirectoryInfo.Exists)
                {
                    _DirectoryInfo.Create();
                }

                return true;

            }
            catch
            {
                return false;

            }

            
        }

        /// <summary>
        /// Returns false for a missing node or parent, a missing Name attribute, or a family called
        /// STANDARD in any casing. New entries join those already held rather than replacing them.
        /// The method returns true once the folder exists, even when no Firmware child loads.
        /// </summary>
        public bool Load(XmlNode FamilyNode, MonitorFileList Parent)
        {
            if (FamilyNode == null)
            {
                return false;
            }

            if (Parent == null)
            {
                return false;
            }
            _Parent = Parent;

            string m_Name = _XmlHelper.GetAttributeValue(FamilyNode, "Name");
            if (string.IsNullOrEmpty(m_Name))
            {
                return false;
            }

            if (m_Name.ToUpper().Equals("STANDARD"))
            {
                return false;
            }

            // Folder names are at most five characters: "ABCDEFG" becomes "ABCDE", so families
            // that share their first five characters share one folder.
            if (m_Name.Length > 5)
            {
                _Name = m_Name.Substring(0, 5);
            }
            else
            {
                _Name = m_Name;
            }

            // _Parent.DirectoryInfo must be non-null here; Load does not check it.
            string Verzeichnis = Path.Combine(_Parent.DirectoryInfo.FullName, _Name);

            if(!CreateDirectory(Verzeichnis))
            {
                return false;
            }

            foreach (XmlNode ChildNode in FamilyNode.ChildNodes)
            {
                
                // Child names are matched exactly, so "firmware" or "FIRMWARE" elements are
                // skipped.
                if (ChildNode.Name.Equals("Firmware", StringComparison.InvariantCulture))
                {
                    MonitorFile mMonitorFile = new MonitorFile();

                    if (mMonitorFile.LoadXml(ChildNode,this))
                    {
                        Add(mMonitorFile);
                    }
                }
            }

            return true;

        }

        /// <summary>
        /// Keys are upper-cased names, so "abc" and "ABC" collide and the first one added wins.
        /// Returns false for null, for STANDARD in any casing, and for a duplicate.
        /// </summary>
        bool Add(MonitorFile NewEntry)
        {
            if (NewEntry == null)
            {
                return false;
            }

            string Index = NewEntry.Name.ToUpper();

            if (Index.Equals("STANDARD"))
            {
                return false;
            }

            if (_MonitorFiles.ContainsKey(Index))
            {
                return false;
            }
            _MonitorFiles.Add(Index, NewEntry);

            return true;

        }
        /// <summary>
        /// Points DirectoryInfo at the path and creates the folder if it is missing. If that
        /// throws, DirectoryInfo is reset to null.
        /// </summary>
        bool CreateDirectory(string fullpath)
        {
            _DirectoryInfo = new DirectoryInfo(fullpath);

            try
            {
                if (!_DirectoryInfo.Exists)
                {
                    _DirectoryInfo.Create();
                }
                return true;
            }
            catch
            {
                _DirectoryInfo = null;
                return false;
            }

        }
        /// <summary>
        /// Builds the element in the helper's XmlDoc, with one child per entry in the dictionary's
        /// sorted key order. The element is returned without being attached to the document.
        /// </summary>
        public XmlNode GetFamilyNode()
        {
            XmlDocument mXmlDoc = _XmlHelper.XmlDoc;

            XmlNode FamNode = mXmlDoc.CreateElement("Family");

            foreach (MonitorFile NewEntry in _MonitorFiles.Values)
            {
                XmlNode mNode = NewEntry.GetFirmwareNode();

                FamNode.AppendChild(mNode);
            }

            return FamNode;
        }


    }
}
