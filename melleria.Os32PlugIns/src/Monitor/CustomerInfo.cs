/*
 * Builds XML for a customer record. CustomerInfo holds an operator name, a timestamp, a comment
 * and one Contact with five string fields. CustomerInfo.GetXml creates a CustomerInfo element with
 * Operator and Date attributes, appends the element returned by Contact.GetXml, and then appends a
 * Comment child element. The nodes are created by the caller's XmlDocument but are not inserted
 * into it, so the caller must append the returned root. Every GetXml overload returns null when
 * given a null document.
 */
using System;
using System.Xml;

namespace melleria.Os32PlugIns.Monitor
{
    public class Contact
    {
        #region member
        private string _Name = "";
        public string Name
        {
            get { return this._Name; }
            set { this._Name = value; }
        }
        private string _Company = "";
        public string Company
        {
            get { return this._Company; }
            set { this._Company = value; }
        }
        private string _Address = "";
        public string Address
        {
            get { return this._Address; }
            set { this._Address = value; }
        }
        private string _eMail = "";
        public string eMail
        {
            get { return this._eMail; }
            set { this._eMail = value; }
        }
        private string _Phone = "";
        public string Phone
        {
            get { return this._Phone; }
            set { this._Phone = value; }
        }
        #endregion member

        #region constructor
        public Contact()
        {
        }
        #endregion constructor

        #region public Funktionen
        /// <summary>
        /// Always writes all five attributes in the fixed order Name, Company, Address, eMail,
        /// Phone. Empty fields are written as empty attributes, not left out: a Contact with only
        /// Name "X" yields &lt;Contact Name="X" Company="" Address="" eMail="" Phone="" /&gt;.
        /// </summary>
        public XmlNode GetXml(XmlDocument XmlDoc)
        {
            if (XmlDoc == null)
                return null;

            XmlNode xRoot = XmlDoc.CreateElement("Contact");
            xRoot.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, "Name", this._Name));
            xRoot.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, "Company", this._Company));
            xRoot.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, "Address", this._Address));
            xRoot.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, "eMail", this._eMail));
            xRoot.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, "Phone", this._Phone));

            return xRoot;
        }

        public XmlNode GetXml(XmlDocument XmlDoc, bool ErrorLogging)
        {
            if (XmlDoc == null)
                return null;

            return this.GetXml(XmlDoc);
        }
        #endregion public Funktionen

        #region private Funktionen
        /// <summary>
        /// Setting InnerText stores the raw value, and XmlDocument escapes characters such as
        /// quotes or ampersands when the XML is written.
        /// </summary>
        private XmlAttribute ErzeugeXmlAttribute(XmlDocument XmlDoc, string Name, string Value)
        {
            XmlAttribute xAttribute = XmlDoc.CreateAttribute(Name);
            xAttribute.InnerText = Value;
            return xAttribute;
        }

        private XmlNode ErzeugeXmlNode(XmlDocument XmlDoc, string Name, string Value)
        {
            XmlNode xNode = XmlDoc.CreateElement(Name);
            xNode.InnerText = Value;
            return xNode;
        }
        #endregion private Funktionen
    }

    public class CustomerInfo
    {
        private string _Operator = "";
        public string Operator
        {
            get { return this._Operator; }
            set { this._Operator = value; }
        }

        /// <summary>
        /// Defaults to the local clock time at construction unless a caller overwrites it.
        /// </summary>
        private DateTime _Date = DateTime.Now;
        public DateTime Date
        {
            get { return this._Date; }
            set
            {
                this._Date = value;
            }
        }

        /// <summary>
        /// The field has no setter, so callers edit the existing instance and a Contact element is
        /// always emitted.
        /// </summary>
        private Contact _Contact = new Contact();
        public Contact Contact
        {
            get { return this._Contact; }
        }

        private string _Comment = "";
        public string Comment
        {
            get { return this._Comment; }
            set { this._Comment = value; }
        }

        public CustomerInfo()
        {
        }

        #region public Funktionen
        public XmlNode GetXml(XmlDocument XmlDoc)
        {
            if (XmlDoc == null)
                return null;

            // Delegates to the two-argument overload, which builds the element.
            return this.GetXml(XmlDoc, true);
        }

        public XmlNode GetXml(XmlDocument XmlDoc, bool ErrorLogging)
        {
            if (XmlDoc == null)
                return null;

            XmlNode xRoot = XmlDoc.CreateElement("CustomerInfo");
            xRoot.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, "Operator", this._Operator));
            // DateTime.ToString() without a format uses the current culture, so the attribute text
            // depends on the machine's locale, for example whether day or month comes first.
            xRoot.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, "Date", this._Date.ToString()));
            // The Contact element comes before the Comment element, so consumers that read
            // children by position see this order.
            xRoot.AppendChild(this._Contact.GetXml(XmlDoc, true));
            // The comment is stored as element text rather than an attribute; an empty comment
            // still produces an empty Comment element.
            xRoot.AppendChild(ErzeugeXmlNode(XmlDoc, "Comment", this._Comment));

            return xRoot;
        }
        #endregion public Funktionen

        #region private Funktionen
        private XmlAttribute ErzeugeXmlAttribute(XmlDocument XmlDoc, string Name, string Value)
        {
            XmlAttribute xAttribute = XmlDoc.CreateAttribute(Name);
            xAttribute.InnerText = Value;
            return xAttribute;
        }

        private XmlNode ErzeugeXmlNode(XmlDocument XmlDoc, string Name, string Value)
        {
            XmlNode xNode = XmlDoc.CreateElement(Name);
            xNode.InnerText = Value;
            return xNode;
        }
        #endregion private Funktionen
    }
}
