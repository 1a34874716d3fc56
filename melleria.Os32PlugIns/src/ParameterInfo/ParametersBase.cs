/*
 * Holds the parameters of one menu in a dictionary keyed by parameter code, with lookup, adding,
 * CSV and XML export, and XML import. Adding a code that already exists returns the stored
 * parameter instead of replacing it, and the indexer only replaces existing entries. So the set of
 * codes grows only through Add and LoadXml. Clone is shallow and shares the dictionary with the
 * original.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace melleria.Os32PlugIns.ParameterInfo
{
    public class ParametersBase : ICloneable
    {
        private string mName = "Parameters";

        public virtual string Name
        {
            get { return mName; }
            set { mName = value; }
        }

        private Menubase mParent = null;

        public virtual Menubase Parent
        {
            get { return mParent; }
            set { mParent = value; }
        }

        /// <summary>
        /// Keyed by the parameter's code value; every add path uses that key, so a code occurs at
        /// most once.
        /// </summary>
        private Dictionary<string, ParameterBase> mChildren = new Dictionary<string, ParameterBase>();

        public virtual Dictionary<string, ParameterBase> Children
        {
            get { return mChildren; }
            set { mChildren = value; }
        }

        public int Count
        {
            get { return mChildren.Count; }
        }

        /// <summary>
        /// True once at least one parameter has been added.
        /// </summary>
        public bool HasChildren
        {
            get
            {
                if (mChildren.Count > 0)
                    return true;
                else
                    return false;
            }
        }

        public ParametersBase()
        {
            mParent = null;
        }

        public ParametersBase(Menubase Parent)
        {
            mParent = Parent;
        }

        /// <summary>
        /// Empties the dictionary when the object is finalized; Clone suppresses this on both
        /// objects because they share the dictionary.
        /// </summary>
        ~ParametersBase()
        {
            Clear();
        }

        /// <summary>
        /// Missing keys read as null, and setting a missing key is ignored.
        /// </summary>
        public virtual ParameterBase this[string Key]
        {
            get
            {
                if (Exist(Key))
                    return mChildren[Key];

                return null;
            }
            set
            {
                if (Exist(Key))
                    mChildren[Key] = value;
            }
        }

        public virtual void Clear()
        {
            mChildren.Clear();
        }

        public virtual bool Exist(string Key)
        {
            return mChildren.ContainsKey(Key);
        }

        /// <summary>
        /// For an existing code, the stored parameter is returned and Text is not applied.
        /// </summary>
        public virtual ParameterBase Add(string Code, string Text)
        {
            if (mChildren.ContainsKey(Code))
                return mChildren[Code];

            ParameterBase temp = new ParameterBase(Text, Code, this);

            mChildren.Add(Code, temp);

            return temp;
        }

        /// <summary>
        /// For a duplicate code, NewParameter is not stored; the existing object is returned, so
        /// callers should keep the return value instead of their argument.
        /// </summary>
        public virtual ParameterBase Add(ParameterBase NewParameter)
        {
            string Key = NewParameter.Code.Value;

            if (mChildren.ContainsKey(Key))
                return mChildren[Key];

            mChildren.Add(Key, NewParameter);

            return NewParameter;
        }

        /// <summary>
        /// Prefixes each parameter's text with the menu name and the delimiter; line endings come
        /// from ParameterBase.GetCvsFormat. An empty collection yields an empty string.
        /// </summary>
        public string GetCvsFormat(string MenuName, string Delimeter)
        {
            string ret = string.Empty;

            foreach (ParameterBase P in mChildren.Values)
            {
                ret += MenuName + Delimeter + P.GetCvsFormat(Delimeter);
            }

            return ret;
        }

        #region ICloneable Members

        /// <summary>
        /// MemberwiseClone copies the dictionary reference, so the clone and the original share the
        /// same children. Finalization is suppressed on both so that neither finalizer clears the
        /// shared dictionary.
        /// </summary>
        public object Clone()
        {
            ParametersBase item = (ParametersBase)MemberwiseClone();
            GC.SuppressFinalize(item);
            GC.SuppressFinalize(this);
            return item;
        }

        #endregion

        #region XML
        /// <summary>
        /// Replaces the current children. Only "ParameterItem" nodes are read, and other node names
        /// are ignored. Items that fail to load or repeat an earlier code are skipped, and the
        /// method returns true in every case.
        /// </summary>
        public bool LoadXml(XmlNode XmlRoot)
        {
            if (this.mChildren.Count > 0)
                this.mChildren.Clear();

            foreach (XmlNode node in XmlRoot.ChildNodes)
            {
                switch (node.Name)
                {
                    case "ParameterItem":
                        ParameterBase P = new ParameterBase();
                        P.Parent = this;
                        if (P.LoadXml(node))
                        {
                            if (!this.mChildren.ContainsKey(P.Code.Value))
                            {
                                this.mChildren.Add(P.Code.Value, P);
                            }
                        }
                        break;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns null for a null document. Parameters whose GetXml returns null are left out of
        /// the "ParameterItems" element.
        /// </summary>
        public XmlNode GetXml(XmlDocument XmlDoc)
        {
            if (XmlDoc == null)
                return (null);

            XmlNode RetNode = XmlDoc.CreateElement("ParameterItems");
            XmlNode tempNode;

            foreach (ParameterBase P in mChildren.Values)
            {
                if ((tempNode = P.GetXml(XmlDoc)) != null)
                    RetNode.AppendChild(tempNode);
            }

            return RetNode;
        }

        /// <summary>
        /// With ErrorLogging false, this gives the plain export under "ParameterItems". With true,
        /// the element is named "Parameters" and each parameter is written in its logging form.
        /// </summary>
        public XmlNode GetXml(XmlDocument XmlDoc, bool ErrorLogging)
        {
            if (XmlDoc == null)
                return (null);

            if (!ErrorLogging)
                return GetXml(XmlDoc);

            XmlNode RetNode = XmlDoc.CreateElement("Parameters");
            XmlNode tempNode;

            foreach (ParameterBase P in mChildren.Values)
            {
                if ((tempNode = P.GetXml(XmlDoc, ErrorLogging)) != null)
                    RetNode.AppendChild(tempNode);
            }

            return RetNode;
        }
        #endregion
    }
}
