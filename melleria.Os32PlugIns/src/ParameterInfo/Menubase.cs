/*
 * One menu as a data file holds it, apart from any unit: a name, an extra Text, a blocked flag,
 * its comments and a ParametersBase collection owned by this menu. Key and Parent are set by the
 * Menuesbase that holds it and are not written to XML. Clone makes a full copy with no parent.
 * LoadXml and GetXml read and write the same Menu element, so a menu written by GetXml loads back
 * with the same name, text and flag.
 */
using System;
using System.Xml;

namespace melleria.Os32PlugIns.ParameterInfo
{
    /// <summary>
    /// One menu of a data file: its comments and its parameters.
    /// </summary>
    public class Menubase : ICloneable
    {
        private string mName;

        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }

        private string mText = string.Empty;

        public string Text
        {
            get { return mText; }
            set { mText = value; }
        }

        private int mKey;

        public int Key
        {
            get { return mKey; }
            set { mKey = value; }
        }

        private bool mIsBlocked = false;

        public bool IsBlocked
        {
            get { return mIsBlocked; }
            set { mIsBlocked = value; }
        }

        private Menuesbase mParent;

        public Menuesbase Parent
        {
            get { return mParent; }
            set { mParent = value; }
        }

        private ParametersBase mParameters;

        public ParametersBase Parameters
        {
            get { return mParameters; }
        }

        private KommentarListe mKommentare = new KommentarListe();

        public KommentarListe Kommentare
        {
            get { return mKommentare; }
        }

        public Menubase(string Name, int Key, Menuesbase Parent)
        {
            mName = Name;
            mKey = Key;
            mParent = Parent;
            mParameters = new ParametersBase(this);
        }

        /// <summary>
        /// A deep copy: comments and parameters are copied too.
        /// </summary>
        public object Clone()
        {
            // The copy keeps Key but gets no Parent; each parameter is cloned on its own and
            // re-pointed to the copy's collection, so every clone's Parent is the copy's
            // collection.
            Menubase item = new Menubase(mName, mKey, null);
            item.Text = mText;
            item.IsBlocked = mIsBlocked;
            foreach (KommentarBase K in mKommentare.Children.Values)
                item.Kommentare.Children.Add(K.Key, (KommentarBase)K.Clone());
            foreach (ParameterBase P in mParameters.Children.Values)
            {
                ParameterBase clone = (ParameterBase)P.Clone();
                clone.Parent = item.Parameters;
                item.Parameters.Children.Add(clone.Key, clone);
            }
            return item;
        }

        #region XML
        /// <summary>
        /// Reads a Menu element as GetXml writes it: attributes Name, Text, IsBlocked; comments
        /// and parameter items as children.
        /// </summary>
        public bool LoadXml(XmlNode XmlRoot)
        {
            // XmlRoot must be an element or the cast fails; GetAttribute gives an empty string for
            // a missing attribute, so a menu without IsBlocked loads unblocked.
            XmlElement Element = (XmlElement)XmlRoot;
            mName = Element.GetAttribute("Name");
            mText = Element.GetAttribute("Text");
            // Matches bool.ToString as GetXml writes it: only the exact text True sets the flag,
            // while true, False or an empty value leave it clear.
            mIsBlocked = Element.GetAttribute("IsBlocked") == "True";
            mKommentare.Children.Clear();

            foreach (XmlNode node in XmlRoot.ChildNodes)
            {
                switch (node.Name)
                {
                    case "Kommentar":
                        KommentarBase K = new KommentarBase();
                        // Comments are numbered again from 0 in document order, whatever keys they
                        // had when written; children with names other than Kommentar and
                        // ParameterItems are ignored.
                        K.Key = mKommentare.Count;
                        K.Text = node.InnerText;
                        mKommentare.Children.Add(K.Key, K);
                        break;
                    case "ParameterItems":
                        mParameters.LoadXml(node);
                        break;
                }
            }

            // Always true, so Menuesbase.LoadXml adds every Menu element it reads.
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

            XmlElement Node = XmlDoc.CreateElement("Menu");
            Node.SetAttribute("Name", mName);
            Node.SetAttribute("Text", mText);
            Node.SetAttribute("IsBlocked", mIsBlocked.ToString());
            foreach (KommentarBase K in mKommentare.Children.Values)
                ParameterBase.AddNode(XmlDoc, Node, "Kommentar", K.Text);
            // ErrorLogging is only passed on to the parameters; the menu's own attributes and
            // comments are written the same way either way.
            Node.AppendChild(mParameters.GetXml(XmlDoc, ErrorLogging));
            return Node;
        }
        #endregion
    }
}
