namespace melleria.Os32PlugIns.FreeParameterInfo
{
    using System;
    using System.Collections.Generic;
    using System.Xml;

    /// <summary>
    /// Die Menüs der Freien Parameter, nach Namen. Lesen und Schreiben gehen an die Parameter
    /// jedes Menüs; in der Datei stehen sie unter &lt;Menus&gt;.
    /// </summary>
    public class FreeParameterMenues : ICloneable
    {
        string mName;
        FreeParameterListe mParent;
        Dictionary<string, FreeParameterMenu> mChildren = new Dictionary<string, FreeParameterMenu>();

        public string Name
        {
            get
            {
                return mName;
            }
        }

        public FreeParameterListe Parent
        {
            get
            {
                return mParent;
            }
        }

        public Dictionary<string, FreeParameterMenu> Children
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

        /// <summary>
        /// Null for an unknown menu.
        /// </summary>
        public FreeParameterMenu this[string Menuname]
        {
            get
            {
                FreeParameterMenu Menu;
                mChildren.TryGetValue(Menuname, out Menu);
                return Menu;
            }
        }

        public FreeParameterMenues(string Name, FreeParameterListe Parent)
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
            return Exist(Menuname) && mChildren[Menuname].Parameters.ExistName(Parametername);
        }

        public void Clear()
        {
            mChildren.Clear();
        }

        /// <summary>
        /// One menu "Standard" with the placeholder parameters of FreeParameters.MakeStandardList.
        /// </summary>
        public void MakeStandardList()
        {
            mChildren.Clear();
            FreeParameterMenu Menu = new FreeParameterMenu("Standard", this);
            Menu.Parameters.MakeStandardList();
            mChildren.Add(Menu.Name, Menu);
        }

        /// <summary>
        /// Reads the parameters of every menu; the result of the last one, negative on an error.
        /// </summary>
        public int Read()
        {
            int ReplyValue = -10000;
            foreach (FreeParameterMenu Menu in mChildren.Values)
            {
                ReplyValue = Menu.Parameters.Read();
            }
            return ReplyValue;
        }

        public int Read(string Text, Action<string> GuiUpdate)
        {
            int ReplyValue = -10000;
            foreach (FreeParameterMenu Menu in mChildren.Values)
            {
                ReplyValue = Menu.Parameters.Read(Text + " - " + Menu.Name, GuiUpdate);
            }
            return ReplyValue;
        }

        /// <summary>
        /// Writes the parameters of every menu and stops at the first negative reply.
        /// </summary>
        public int Write()
        {
            int ReplyValue = -10000;
            foreach (FreeParameterMenu Menu in mChildren.Values)
            {
                ReplyValue = Menu.Parameters.Write();
                if (ReplyValue < 0)
                {
                    return ReplyValue;
                }
            }
            return ReplyValue;
        }

        /// <summary>
        /// Takes the values of a detached copy (FreeParameterListe.Clone) into the parameters of
        /// the same menu and code; the others stay.
        /// </summary>
        public void Update(FreeParameterMenuesBase Source)
        {
            foreach (FreeParameterMenuBase SourceMenu in Source.Children.Values)
            {
                FreeParameterMenu Menu = this[SourceMenu.Name];
                if (Menu == null)
                {
                    continue;
                }
                foreach (FreeParameterBase SourceParameter in SourceMenu.Parameters.Children.Values)
                {
                    FreeParameter Parameter = Menu.Parameters[SourceParameter.Key];
                    if (Parameter != null)
                    {
                        Parameter.TakeValue(SourceParameter.Value);
                    }
                }
            }
        }

        public string GetCvsFormat(string Delimeter)
        {
            string Values = string.Empty;
            foreach (FreeParameterMenu Menu in mChildren.Values)
            {
                Values += Menu.Parameters.GetCvsFormat(Menu.Name, Delimeter);
            }
            return Values;
        }

        public void UpdateUnitSafetyInformation(SafetyUnitInformationMessage Msg)
        {
            foreach (FreeParameterMenu Menu in mChildren.Values)
            {
                Menu.Parameters.UpdateUnitSafetyInformation(Msg);
            }
        }

        public void UpdateIsSafety(bool IsSafety)
        {
            foreach (FreeParameterMenu Menu in mChildren.Values)
            {
                Menu.Parameters.UpdateIsSafety(IsSafety);
            }
        }

        /// <summary>
        /// Replaces the menus by the &lt;Menu&gt; elements of the node; a menu that fails or repeats
        /// a name is left out.
        /// </summary>
        public bool ReadXml(XmlNode XmlRoot)
        {
            if (XmlRoot == null)
            {
                return false;
            }
            mChildren.Clear();
            foreach (XmlNode Node in XmlRoot.ChildNodes)
            {
                if (Node.Name != "Menu")
                {
                    continue;
                }
                FreeParameterMenu Menu = new FreeParameterMenu("", this);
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
            foreach (FreeParameterMenu Menu in mChildren.Values)
            {
                MenuesNode.AppendChild(Menu.WriteXml(XmlDoc));
            }
            return MenuesNode;
        }

        /// <summary>
        /// A detached FreeParameterMenuesBase with copies of all menus and parameters.
        /// </summary>
        public object Clone()
        {
            FreeParameterMenuesBase NewList = new FreeParameterMenuesBase(mName, null);
            foreach (FreeParameterMenu Menu in mChildren.Values)
            {
                FreeParameterMenuBase NewMenu = (FreeParameterMenuBase)Menu.Clone();
                NewMenu.Parent = NewList;
                NewList.Children.Add(NewMenu.Name, NewMenu);
            }
            return NewList;
        }
    }
}
