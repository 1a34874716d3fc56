/*
 * Keeps file-side menus in a dictionary keyed by menu name, mirroring the live
 * FreeParameterMenues. A detached copy has no owner, because FreeParameterMenues.Clone creates it
 * with a null parent. Most operations loop over the menus and hand the work to each menu's
 * Parameters. ReadXml rebuilds the dictionary from <Menu> children, and WriteXml emits them under
 * a <Menus> element. MakeStandardList borrows the live class to build its content, then takes over
 * a clone of it.
 */
namespace melleria.Os32PlugIns.FreeParameterInfo
{
    using System.Collections.Generic;
    using System.Xml;

    /// <summary>
    /// File-side twin of FreeParameterMenues: the menus of free parameters as a parameter file
    /// holds them, and the detached copy that FreeParameterListe.Clone gives.
    /// </summary>
    public class FreeParameterMenuesBase
    {
        string mName;
        /// <summary>
        /// The parent is only stored and returned, never used here, so it can be any object or
        /// null.
        /// </summary>
        object mParent;
        Dictionary<string, FreeParameterMenuBase> mChildren = new Dictionary<string, FreeParameterMenuBase>();

        public string Name
        {
            get
            {
                return mName;
            }
        }

        public object Parent
        {
            get
            {
                return mParent;
            }
        }

        public Dictionary<string, FreeParameterMenuBase> Children
        {
            get
            {
                return mChildren;
            }
        }

        public int Count
        {
            get
            {
                return mChildren.Count;
            }
        }

        public FreeParameterMenuesBase(string Name, object Parent)
        {
            mName = Name;
            mParent = Parent;
        }

        public bool Exist(string Menuname)
        {
            return mChildren.ContainsKey(Menuname);
        }

        public bool Exist(string Menuname, string Parametername)
        {
            // The && stops the dictionary indexer from being reached for an unknown menu, where it
            // would throw KeyNotFoundException.
            return Exist(Menuname) && mChildren[Menuname].Parameters.ExistName(Parametername);
        }

        public void Clear()
        {
            mChildren.Clear();
        }

        /// <summary>
        /// The same standard menu as FreeParameterMenues.MakeStandardList, as a copy.
        /// </summary>
        public void MakeStandardList()
        {
            // A throwaway live collection without a parent builds the standard menu. Its Clone
            // then gives the detached form.
            FreeParameterMenues Standard = new FreeParameterMenues(mName, null);
            Standard.MakeStandardList();
            // This replaces the dictionary object itself, so a reference taken earlier from
            // Children still holds the old menus.
            mChildren = ((FreeParameterMenuesBase)Standard.Clone()).Children;
            foreach (FreeParameterMenuBase Menu in mChildren.Values)
            {
                // The cloned menus point at the throwaway clone's list, so each is reparented
                // here.
                Menu.Parent = this;
            }
        }

        public string GetCvsFormat(string Delimeter)
        {
            string Values = string.Empty;
            foreach (FreeParameterMenuBase Menu in mChildren.Values)
            {
                // The menus are joined in dictionary enumeration order, and each menu's name is
                // passed to its parameters' GetCvsFormat.
                Values += Menu.Parameters.GetCvsFormat(Menu.Name, Delimeter);
            }
            return Values;
        }

        public void UpdateUnitSafetyInformation(SafetyUnitInformationMessage Msg)
        {
            foreach (FreeParameterMenuBase Menu in mChildren.Values)
            {
                Menu.Parameters.UpdateUnitSafetyInformation(Msg);
            }
        }

        public void UpdateIsSafety(bool IsSafety)
        {
            foreach (FreeParameterMenuBase Menu in mChildren.Values)
            {
                Menu.Parameters.UpdateIsSafety(IsSafety);
            }
        }

        public bool ReadXml(XmlNode XmlRoot)
        {
            if (XmlRoot == null)
            {
                return false;
            }
            // Clearing happens only after the null check, so a null node leaves the menus
            // untouched. A node with no <Menu> children empties the list and still returns true.
            mChildren.Clear();
            foreach (XmlNode Node in XmlRoot.ChildNodes)
            {
                if (Node.Name != "Menu")
                {
                    continue;
                }
                FreeParameterMenuBase Menu = new FreeParameterMenuBase("", this);
                // The first menu with a given name wins, and a menu that fails to read is skipped.
                // Keys compare case-sensitively, so for Name="A", "A" and "a", the second "A" is
                // dropped while "a" is kept.
                if (Menu.ReadXml(Node) && !mChildren.ContainsKey(Menu.Name))
                {
                    mChildren.Add(Menu.Name, Menu);
                }
            }
            return true;
        }

        public XmlNode WriteXml(XmlDocument XmlDoc)
        {
            if (XmlDoc == null)
            {
                return null;
            }
            XmlNode MenuesNode = XmlDoc.CreateElement("Menus");
            foreach (FreeParameterMenuBase Menu in mChildren.Values)
            {
                // XmlDoc is non-null here, so each menu returns an element built in the same
                // document, ready to append.
                MenuesNode.AppendChild(Menu.WriteXml(XmlDoc));
            }
            return MenuesNode;
        }
    }
}
