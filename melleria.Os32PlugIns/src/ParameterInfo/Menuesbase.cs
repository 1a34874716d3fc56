/*
 * The menus of a data file keyed by position, with an XML round trip: GetXml writes a Menues
 * element holding one Menu element per menu, and LoadXml rebuilds the collection from such an
 * element with keys 0, 1, 2 in document order. Add sets each menu's Key and Parent, so a menu
 * placed here knows its position and its container.
 */
using System.Collections.Generic;
using System.Xml;

namespace melleria.Os32PlugIns.ParameterInfo
{
    /// <summary>
    /// The menus of a data file, keyed by their position.
    /// </summary>
    public class Menuesbase
    {
        private string mName;

        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }

        private ParameterListeBase mParent;

        public ParameterListeBase Parent
        {
            get { return mParent; }
        }

        private Dictionary<int, Menubase> mChildren = new Dictionary<int, Menubase>();

        public Dictionary<int, Menubase> Children
        {
            get { return mChildren; }
        }

        public int Count
        {
            get { return mChildren.Count; }
        }

        public Menuesbase(string Name, ParameterListeBase Parent)
        {
            mName = Name;
            mParent = Parent;
        }

        /// <summary>
        /// A key already present keeps its menu, which is returned.
        /// </summary>
        public Menubase Add(int Key, Menubase NewMenu)
        {
            // On a taken key the given menu is neither stored nor changed; callers must go on with
            // the returned menu.
            if (mChildren.ContainsKey(Key))
                return mChildren[Key];

            NewMenu.Key = Key;
            NewMenu.Parent = this;
            mChildren.Add(Key, NewMenu);
            return NewMenu;
        }

        public void Clear()
        {
            mChildren.Clear();
        }

        #region XML
        /// <summary>
        /// Replaces all menus with the Menu elements of XmlRoot.
        /// </summary>
        public bool LoadXml(XmlNode XmlRoot)
        {
            mChildren.Clear();

            foreach (XmlNode node in XmlRoot.ChildNodes)
            {
                if (node.Name != "Menu")
                    continue;

                // M gets the next key and this container as parent up front, and Add sets both
                // again. Example: children Menu, Comment, Menu give keys 0 and 1, because the
                // Comment node is skipped and Count only grows on an added menu.
                Menubase M = new Menubase(string.Empty, mChildren.Count, this);
                if (M.LoadXml(node))
                    Add(mChildren.Count, M);
            }

            // Always true; a child that is not a Menu element is skipped rather than failing the
            // load.
            return true;
        }

        public XmlNode GetXml(XmlDocument XmlDoc)
        {
            return GetXml(XmlDoc, false);
        }

        public XmlNode GetXml(XmlDocument XmlDoc, bool ErrorLogging)
        {
            if (XmlDoc == null)
                return null;

            XmlNode Node = XmlDoc.CreateElement("Menues");
            foreach (Menubase M in mChildren.Values)
                Node.AppendChild(M.GetXml(XmlDoc, ErrorLogging));
            return Node;
        }
        #endregion
    }
}
