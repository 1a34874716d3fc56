using System;
using System.Collections.Generic;
using System.Xml;
using melleria.protocol.Lecom;

namespace melleria.Os32PlugIns.UnitInfo
{
    /// <summary>
    /// One register of the unit's information (a LECOM code with its value), as a unit file
    /// holds it. The comparator decides whether another value is the same.
    /// </summary>
    public class UnitInfoBase : ICloneable
    {
        private object _Parent;
        private IEqualityComparer<string> _Comparator;

        public string Name { get; set; }

        public string Text { get; set; }

        public LecomStandard.Code Code { get; private set; }

        public string Value { get; set; }

        public int Id { get; set; }

        /// <summary>
        /// A locked register is not read from the unit and not written to a unit file.
        /// </summary>
        public bool IsLocked { get; set; }

        public object Parent
        {
            get { return _Parent; }
        }

        public bool IsEmpty
        {
            get { return string.IsNullOrEmpty(Value); }
        }

        public UnitInfoBase(object Parent, string Name, string Text, LecomStandard.Code Code, IEqualityComparer<string> Comparator, int Id, bool IsLocked)
        {
            _Parent = Parent;
            _Comparator = Comparator;
            this.Name = Name;
            this.Text = Text;
            this.Code = Code;
            this.Id = Id;
            this.IsLocked = IsLocked;
            Value = "";
        }

        public void Update(string Value)
        {
            this.Value = Value ?? "";
        }

        public void Clear()
        {
            Value = "";
        }

        /// <summary>
        /// Name, code and value, each followed by the delimiter, on one line; a locked register
        /// gives nothing.
        /// </summary>
        public string GetCvsFormat(string Delimeter)
        {
            if (IsLocked)
                return "";
            return Name + Delimeter + Code.Value + Delimeter + Value + Delimeter + "\n";
        }

        /// <summary>
        /// A UnitInfoItem with Name, Value and Code, as UnitInfosBase.LoadXml reads it.
        /// </summary>
        public XmlNode GetXml(XmlDocument XmlDoc)
        {
            XmlNode Item = XmlDoc.CreateElement("UnitInfoItem");
            AddNode(XmlDoc, Item, "Name", Name);
            AddNode(XmlDoc, Item, "Value", Value);
            AddNode(XmlDoc, Item, "Code", Code.Value);
            return Item;
        }

        /// <summary>
        /// With ErrorLogging the item also tells whether the register is locked.
        /// </summary>
        public XmlNode GetXml(XmlDocument XmlDoc, bool ErrorLogging)
        {
            XmlNode Item = GetXml(XmlDoc);
            if (ErrorLogging)
                AddNode(XmlDoc, Item, "IsLocked", IsLocked.ToString());
            return Item;
        }

        private static void AddNode(XmlDocument XmlDoc, XmlNode Parent, string Name, string Text)
        {
            XmlNode Node = XmlDoc.CreateElement(Name);
            Node.InnerText = Text;
            Parent.AppendChild(Node);
        }

        public object Clone()
        {
            return MemberwiseClone();
        }

        /// <summary>
        /// Compares the value with another value (a string) through the register's comparator.
        /// </summary>
        public override bool Equals(object obj)
        {
            string Other = obj as string;
            return Other != null && _Comparator.Equals(Value, Other);
        }

        public override int GetHashCode()
        {
            return Code.GetHashCode();
        }
    }
}
