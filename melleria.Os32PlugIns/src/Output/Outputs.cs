using System;
using System.Collections.Generic;
using System.Xml;

namespace melleria.Os32PlugIns.Output
{
    /// <summary>
    /// Live collection of one unit's outputs, owned by Os32OutputPlugin. Keys run 0, 1, 2 and on in
    /// the order the names were read, as Os32OutputPlugin.Add assigns them.
    /// </summary>
    public class Outputs : ICloneable {
        #region Variables
        /// <summary>
        /// der Name ist auch im Neusten Xml Format nicht mehr Vorhanden.
        /// Durch den Namen finde ich welche UnitFamily gültig ist
        /// UnitFamily.InputFamily enthält mein Name
        /// </summary>
        private string mName;
        /// <summary>
        /// Class Parent
        /// </summary>
        private Os32OutputPlugin mParent;
        /// <summary>
        /// die Kinder der Outputklasse
        /// </summary>
        private Dictionary<int, Output> mChildren;
        #endregion
        #region Properties
        /// <summary>
        /// der Name der UnitFamily
        /// In der UnitFamily Struktur findet sich
        /// der Name als InputGroup wird er gebraucht
        /// Dadurch kann man den Rest der Unit Familie finden
        /// </summary>
        public string Name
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
        /// der Parent der n diese Klasse eingebettet ist.
        /// in Realität wird der Os32OutputPlugin sein
        /// geht aber auch von OutputPlugin abgeleitet wenn
        /// dieser den Umweg kennt
        /// </summary>
        public Os32OutputPlugin Parent
        {
            get
            {
                return mParent;
            }
            set
            {
                this.mParent = value;
            }
        }

        private melleria.Os32PlugIns.UnitInfo.UnitFamily mUnitFamily = null;
        /// <summary>
        /// kennt die UnitFamily
        /// </summary>
        public melleria.Os32PlugIns.UnitInfo.UnitFamily UnitFamily
        {
            get { return mUnitFamily; }
            // Only outputs already in Children at assignment get BitType and tooltips; ones added
            // later keep Info and empty tooltips. Family entries whose Id has no matching child
            // are skipped.
            set
            {
                mUnitFamily = value;
                if (mUnitFamily != null)
                {
                    foreach (var item in mUnitFamily.OutPuts.Children.Values)
                    {
                        if (mChildren.ContainsKey(item.Id))
                        {
                            var child = mChildren[item.Id];
                            // The match ignores case, so "Warning" also counts. Any other text
                            // gives Info.
                            switch (item.BitType.ToUpper() )
                            {
                                case "WARNING":
                                    child.BitType = eOutputBitType.Warning;
                                    break;
                                default:
                                    child.BitType = eOutputBitType.Info;
                                    break;
                            }
                            child.ToolTipTextOff = item.ToolTipTextOff;
                            child.ToolTipTextOn = item.ToolTipTextOn;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// das Children Array
        /// </summary>
        public Dictionary<Int32, Output> Children
        {
            get
            {
                return mChildren;
            }
        }

        private bool _IsSafetyUnit = false;
        public bool IsSafetyUnit
        {
            get
            {
                return _IsSafetyUnit;
            }
        }

        public void SetToSafetyUnit(bool IsSafetyUnit)
        {
            _IsSafetyUnit = IsSafetyUnit;
            // Reaches only the current children, so Os32OutputPlugin.Init calls this again after
            // adding outputs.
            foreach (var item in mChildren.Values)
            {
                item.SetToSafetyUnit(_IsSafetyUnit);
            }
        }

        #endregion
        #region public methods
        /// <summary>
        /// Klassen Construktor für diese Klasse
        /// </summary>
        public Outputs()
        {
            InitData(this.GetType().Name, null);
        }

        /// <summary>
        /// Klassen Construktor für diese Klasse
        /// </summary>
        /// <param name="Name"></param>
        /// <param name="Parent"></param>
        public Outputs(string Name, Os32OutputPlugin Parent)
        {
            InitData(Name, Parent);
        }

        /// <summary>
        /// die Daten im Prinzip mal auf ein definiertes Teil setzen
        /// </summary>
        /// <param name="Name"></param>
        /// <param name="Parent"></param>
        private void InitData(string Name, Os32OutputPlugin Parent)
        {
            this.mName = Name;
            this.mParent = Parent;
            this.mChildren = new Dictionary<Int32, Output>();
        }

        /// <summary>
        /// setzt den Status und gibt es an alle Childs weiter
        /// </summary>
        /// <param name="State"></param>
        public void SetOutputState(UInt32 State) {
            // Each child tests its own Command_Bit against the same status word.
            foreach (Output child in mChildren.Values) {
                child.SetOutputState(State);
            }
        }

        /// <summary>
        /// die Outputs löschen
        /// </summary>
        public void Clear()
        {
            // Removes the outputs only; Name, UnitFamily and the safety flag remain.
            mChildren.Clear();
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
            foreach (Output obj in mChildren.Values)
            {
                current.AppendChild(current.OwnerDocument.ImportNode(obj.ToXml(), true));
            }
            return current;
        }

        private XmlNode GetNewNode(string Name)
        {
            XmlDocument ADocument = new XmlDocument();
            return ADocument.CreateElement(Name);
        }
        #endregion
        #region ICloneable Members
        /// <summary>
        /// Klon basteln
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // Produces an OutputsBase with no parent, not an Outputs. Each child is a new
            // OutputBase, so later status updates do not reach the copy.
            OutputsBase outPuts = new OutputsBase(mName, null);
            foreach (Output item in mChildren.Values)
            {
                OutputBase current = (OutputBase)item.Clone();
                current.Parent = outPuts;
                // The copy is keyed by Id, which matches the original keys only where key and Id
                // agree. Two children with the same Id make Add throw.
                outPuts.Children.Add(current.Id, current);
            }

            return outPuts;
        }
        #endregion
    }
}
