/*
 * Container for detached OutputBase copies keyed by id, as built by Outputs.Clone. It forwards a
 * status word to every child and writes the children out as XML in the forms OutputBase offers.
 * The children are wrapped in an OutputItems element or, for error logging, in an Outputs element.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace melleria.Os32PlugIns.Output
{
    public class OutputsBase : ICloneable
    {
        #region Variables
        private string mName;
        /// <summary>
        /// Typed as object; Outputs.Clone passes null here.
        /// </summary>
        private object mParent;
        /// <summary>
        /// Keyed by OutputBase.Id; Dictionary.Add rejects a second child with the same id, so ids
        /// must be unique when filling it.
        /// </summary>
        private Dictionary<int, OutputBase> mChildren;
        #endregion
        #region Properties
        /// <summary>
        /// Class Name (lesen/Schreiben)
        /// </summary>
        public virtual string Name
        {
            get
            {
                return mName;
            }
            set
            {
                mName = value;
            }
        }

        /// <summary>
        /// Class Parent (lesen/Schreiben)
        /// </summary>
        public virtual object Parent
        {
            get
            {
                return mParent;
            }
            set
            {
                mParent = value;

            }
        }

        /// <summary>
        /// die Output Objecte
        /// </summary>
        public virtual Dictionary<int, OutputBase> Children
        {
            // The dictionary itself is returned, so callers add and remove children directly.
            get
            {
                return mChildren;
            }
        }
        #endregion
        #region publics
        /// <summary>
        /// Construktor für die Klasse
        /// </summary>
        public OutputsBase()
        {
            // GetType().Name gives the runtime type name, so a subclass created this way is named
            // after itself.
            InitData(GetType().Name, null);
        }

        /// <summary>
        /// Construktor für diese Klasse
        /// </summary>
        /// <param name="Name"></param>
        /// <param name="Parent"></param>
        public OutputsBase(string Name, object Parent) {
            InitData(Name, Parent);
        }

        private void InitData(string Name, object Parent)
        {
            this.mName = Name;
            this.mParent = Parent;
            this.mChildren = new Dictionary<int, OutputBase>();
        }
        /// <summary>
        /// den status an alle Childs weiterleiten
        /// </summary>
        /// <param name="State"></param>
        public void SetOutputState(UInt32 State)
        {
            // Every child gets the same status word and masks out its own Command_Bit, so one
            // UInt32 value updates all bits at once; NotUsed children stay NotUsed.
            foreach (OutputBase child in mChildren.Values)
            {
                child.SetOutputState(State);
            }
        }
        #endregion
        #region XML
        /// <summary>
        /// Umwandeln in ein Xml String
        /// </summary>
        /// <returns></returns>
        public XmlNode ToXml()
        {
            XmlNode current = GetNewNode("OutputItems");
            foreach (OutputBase obj in mChildren.Values)
            {
                // Each child's node comes from a separate document and is imported before
                // appending.
                current.AppendChild(current.OwnerDocument.ImportNode(obj.ToXml(), true));
            }
            return current;
        }

        private XmlNode GetNewNode(string Name)
        {
            XmlDocument ADocument = new XmlDocument();
            return ADocument.CreateElement(Name);
        }

        /// <summary>
        /// umwandeln des Device in ein XMLModel
        /// </summary>
        /// <param name="XmlDoc"></param>
        /// <returns></returns>
        public XmlNode GetXml(XmlDocument XmlDoc)
        {
            // Built directly in XmlDoc; children come from OutputBase.GetXml in the same document,
            // so no import is needed.
            if (XmlDoc == null) return null;
            XmlNode current = XmlDoc.CreateElement("OutputItems");
            foreach (OutputBase obj in mChildren.Values)
            {
                current.AppendChild(obj.GetXml(XmlDoc));
            }
            return current;
        }

        /// <summary>
        /// umwandeln des Device in ein XMLModel
        /// </summary>
        /// <param name="XmlDoc"></param>
        /// <param name="ErrorLogging"></param>
        /// <returns></returns>
        public XmlNode GetXml(XmlDocument XmlDoc, bool ErrorLogging)
        {
            if (XmlDoc == null) return null;
            // False falls back to the plain form; true writes an Outputs element holding one
            // attribute-only Output element per child.
            if (!ErrorLogging) return GetXml(XmlDoc);
            XmlNode current = XmlDoc.CreateElement("Outputs");
            foreach (OutputBase obj in mChildren.Values)
            {
                current.AppendChild(obj.GetXml(XmlDoc, ErrorLogging));
            }
            return current;
        }

        private XmlAttribute ErzeugeXmlAttribute(XmlDocument XmlDoc, string Name, string Value)
        {
            XmlAttribute current = XmlDoc.CreateAttribute(Name);
            current.InnerText = Value;
            return current;
        }

        #endregion
        #region ICloneable Members

        public object Clone()
        {
            // Shallow copy: the clone shares the same Children dictionary and child objects with
            // the original, so adding or changing a child in one shows in the other.
            return this.MemberwiseClone();
        }

        #endregion
    }
}
