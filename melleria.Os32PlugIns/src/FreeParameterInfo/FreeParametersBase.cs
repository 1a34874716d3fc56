namespace melleria.Os32PlugIns.FreeParameterInfo
{
    using System;
    using System.Collections.Generic;
    using System.Xml;

    /// <summary>
    /// Liste der Freien Parameter. Liste enthält Code, Bezeichnung, Wert, Einheit und andere Eigenschaften
    /// eines Freien Parameters.
    /// </summary>
    public class FreeParametersBase : ICloneable
    {
        /// <summary>
        /// Objektname.
        /// </summary>
        string mName;
        /// <summary>
        /// Objektname.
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
        /// Parentobjekt.
        /// </summary>
        FreeParameterMenuBase mParent;
        /// <summary>
        /// Parentobjekt.
        /// </summary>
        public FreeParameterMenuBase Parent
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

        string _StatusString;
        public string StatusString
        {
            get
            {
                return _StatusString;
            }
        }
        /// <summary>
        /// Dictionary mit den Daten.
        /// </summary>
        Dictionary<string, FreeParameterBase> mChildren = new Dictionary<string, FreeParameterBase>();
        /// <summary>
        /// Dictionary mit den Daten.
        /// </summary>
        public Dictionary<string, FreeParameterBase> Children
        {
            get
            {
                return mChildren;
            }
            // The setter swaps the dictionary wholesale; Id values and parent links of the new
            // entries are not adjusted.
            set
            {
                mChildren = value;
            }
        }
        /// <summary>
        /// Anzahl der Objekte im Dictionary.
        /// </summary>
        public int Count
        {
            get
            {
                return mChildren.Count;
            }
        }
        /// <summary>
        /// Gibt true zurück wenn es Kindobjekte gibt.
        /// </summary>
        public bool HasChildren
        {
            get
            {
                if (mChildren.Count > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        /// <summary>
        /// Indexeraccess auf die Parameter.
        /// </summary>
        /// <param name="Key"></param>
        /// <returns></returns>
        public FreeParameterBase this[string Key]
        {
            get
            {
                if (Exist(Key))
                {
                    return mChildren[Key];
                }
                else
                {
                    return null;
                }
            }
            // The setter only replaces an existing key; an unknown key is ignored without error.
            set
            {
                if (Exist(Key))
                {
                    mChildren[Key] = value;
                }
            }
        }
        /// <summary>
        /// Liefert das FreeParameterBase Objekt mit dem eingegebene Namen, oder null falls nicht vorhanden.
        /// </summary>
        /// <param name="ParameterName"> Der Name des Parameter.</param>
        /// <returns> Gibt das FreeParameterBase Objekt mit dem eingegebene Namen, oder null falls nicht vorhanden.</returns>
        public FreeParameterBase GetByName(string ParameterName)
        {
            // Name lookup is a linear scan, case sensitive, returning the first match; names are
            // not guaranteed unique because the dictionary is keyed by Key.
            if (mChildren.Count == 0)
            {
                return null;
            }
            foreach (FreeParameterBase Parameter in mChildren.Values)
            {
                // A parameter with a null Name throws here.
                if (Parameter.Name.Equals(ParameterName))
                {
                    return Parameter;
                }
            }
            return null;
        }
        /// <summary>
        /// Dictionary löschen
        /// </summary>
        public void Clear()
        {
            mChildren.Clear();
        }
        /// <summary>
        /// Prüfen ob das Schlüsselwort schon existiert.
        /// </summary>
        /// <param name="Key"></param>
        /// <returns></returns>
        public bool Exist(string Key)
        {
            return mChildren.ContainsKey(Key);
        }
        /// <summary>
        /// Prüft ob das Objekt mit dem Namen vorhanden ist.
        /// </summary>
        /// <param name="Name"> Der zu prüfende Name.</param>
        /// <returns> True wenn der Name vorhanden ist, sonst false.</returns>

        public bool ExistName(string Name)
        {
            if (mChildren.Count == 0)
            {
                return false;
            }
            foreach (FreeParameterBase Parameter in mChildren.Values)
            {
                if (Parameter.Name.Equals(Name))
                {
                    return true;
                }
            }
            return false;
        }
        #region SAFETY Unterstützung
        /// <summary>
        /// Starts in programming state; changes only via UpdateUnitSafetyInformation while IsSafety
        /// is true.
        /// </summary>
        eSafetyUnitStates _SafetyUnitStates = eSafetyUnitStates.StateProgramming;
        /// <summary>
        /// Gibt den aktuellen Zustand der Unit zurück.
        /// Nur wenn die Unit Safety vorhanden ist, wird der übergegebene Wert verwendet.
        /// disabled ist im Modul Progamming oder Measurement <see cref="Modul"/>,
        /// und kann deshalb nicht auftreten.
        /// </summary>
        public eSafetyUnitStates SafetyUnitStates
        {
            get
            {
                return _SafetyUnitStates;
            }
        }
        /// <summary>
        /// Setzt den Zustand der Unit und gibt die Information an alle Parameter weiter.
        /// </summary>
        /// <param name="Msg">
        /// Parameterobjekt, welches jedesmal übergeben wird, falls sich ein Wert ändert.
        /// Es muss für jede Gerätefamilie das richtige Objekt vom Typ Message übergeben werden.
        /// Es kann für jede Gerätefamilie ein individuelles Message Objekt erstellt werden.
        /// Ab MVAE wird das SafetyUnitInformation Message Objekt verwendet. Die Messagenamen sind eindeutig festgelegt.
        /// Wenn der Typname nicht mit dem Namen bei MVAE übereinstimmt, wird er nicht ausgewertet.
        /// </param>
        public void UpdateUnitSafetyInformation(SafetyUnitInformationMessage Msg)
        {
            // Non-safety copies stay in programming regardless of the message; every parameter
            // still receives the message.
            if (_IsSafety)
            {
                _SafetyUnitStates = Msg.State;
            }
            else
            {
                _SafetyUnitStates = eSafetyUnitStates.StateProgramming;
            }
            foreach (var Value in mChildren.Values)
            {
                Value.UpdateUnitSafetyInformation(Msg);
            }
        }
        bool _IsSafety = false;
        /// <summary>
        /// Gibt den Status der Unit zurück ob es eine SAFETY Unit ist oder nicht.
        /// Safety ist vorhanden wenn alle Parameter im Menu SAFETY vorhanden sind, ansonsten nicht.
        /// </summary>
        public bool IsSafety
        {
            get
            {
                return _IsSafety;
            }
        }
        /// <summary>
        /// Kann/Muß aufgerufen werden um alle Parameter im Safety Modus zu clonen.
        /// Damit werden die Parameter im Programming und Measurement nicht verändert.
        /// Diese Methode kann zum Beispiel beim Lesen der Liste aufgerufen werden.
        /// Dann muß der Plug-In beim Erkennen das die Unit ein SAFETY Device ist, diese
        /// Methode aufrufen.
        /// </summary>
        /// <param name="IsSafety"> Den IsSafety Flag setzen.</param>
        public void UpdateIsSafety(bool IsSafety)
        {
            // Flag is set before propagation so children see the new value if they query their
            // parent.
            _IsSafety = IsSafety;
            foreach (var Value in mChildren.Values)
            {
                Value.UpdateIsSafety(_IsSafety);
            }
        }
        #endregion
        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="Parent"> Parentobjekt.</param>
        public FreeParametersBase(FreeParameterMenuBase Parent)
        {
            mName = "FreeParametersBase";
            mParent = Parent;
            _StatusString = string.Empty;
        }

        /// <summary>
        /// Gibt alle Parameterwerte zurück. Alle mit diesem Trennzeichen zurgetrennte Werte.
        /// </summary>
        /// <param name="MenuName"> Name des Menu in dem der Parameter sich befindet.</param>
        /// <param name="Delimeter"> Die Trennzeichen welche gesetzt werden soll.</param>
        /// <returns> Gibt alle Parameterwerte zurück. Alle mit diesem Trennzeichen zurgetrennte Werte.</returns>
        public string GetCvsFormat(string MenuName, string Delimeter)
        {
            string Values = string.Empty;

            foreach (FreeParameterBase Value in mChildren.Values)
            {
                // Each row is prefixed with the menu name; the parameter supplies the remaining
                // fields and line end.
                Values += MenuName + Delimeter + Value.GetCvsFormat(Delimeter);
            }
            return Values;
        }
        /// <summary>
        /// Lädt alle FreeParameterBase Objekte aus dem XmlNode Objekt,
        /// wird beim Laden der Konfigurartion aufgerufen.
        /// </summary>
        /// <param name="XmlRoot"> Übergabe des XmlNode Objektes er aktuellen Datei welche geladen werden soll.</param>
        /// <returns></returns>
        public bool ReadXml(XmlNode XmlRoot)
        {
            if (XmlRoot == null)
            {
                return false;
            }

            // Only Parameter elements count; other nodes are skipped without error.
            foreach (XmlNode Node in XmlRoot.ChildNodes)
            {
                switch (Node.Name)
                {
                    case "Parameter":
                        var liste = new FreeParameterBase(this);
                        // A parameter that fails to parse is dropped silently, and ReadXml still
                        // returns true.
                        if (liste.ReadXml(Node))
                        {
                            // Duplicate keys keep the first occurrence; later ones are discarded.
                            if (!mChildren.ContainsKey(liste.Key))
                            {
                                // Id is the insertion position, so with three accepted entries the
                                // next gets Id 3; skipped duplicates leave no gaps.
                                liste.Id = mChildren.Count;
                                mChildren.Add(liste.Key, liste);
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            return true;
        }
        /// <summary>
        /// Lädt alle FreeParameterBase Objekte aus dem XmlNode Objekt, wird beim Laden der Konfigurartion aufgerufen.
        /// WerteBase wird mit dem geladenen Wert gesetzt.
        /// </summary>
        /// <param name="XmlRoot"> Übergabe des XmlNode Objektes er aktuellen Datei welche geladen werden soll.</param>
        /// <returns></returns>
		public bool LoadXml(XmlNode XmlRoot)
        {
            if (XmlRoot == null)
            {
                return false;
            }

            foreach (XmlNode Node in XmlRoot.ChildNodes)
            {
                switch (Node.Name)
                {
                    case "Parameter":
                        var liste = new FreeParameterBase(this);
                        // Same as ReadXml but through the parameter's LoadXml, which also sets its
                        // base value from the file.
                        if (liste.LoadXml(Node))
                        {
                            if (!mChildren.ContainsKey(liste.Key))
                            {
                                liste.Id = mChildren.Count;
                                mChildren.Add(liste.Key, liste);
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            return true;
        }
        /// <summary>
        /// Speichern aller vorhanden FreeParameterBase Objekte zu einem XmlNode Objekt für das Speichern der Konfiguration.
        /// </summary>
        /// <param name="XmlDoc"> XmlDocument Objekt der aktuellen Dokument.</param>
        /// <returns> Neuer oder gefüllter XmlNode.</returns>
        public XmlNode WriteXml(XmlDocument XmlDoc)
        {
            if (XmlDoc == null)
            {
                return null;
            }

            // Always returns a Parameters element, empty when there are no children.
            XmlNode ParameterMemuenesNode = XmlDoc.CreateElement("Parameters");
            XmlNode ListeNode;
            foreach (FreeParameterBase Menue in mChildren.Values)
            {
                if ((ListeNode = Menue.WriteXml(XmlDoc)) != null)
                {
                    ParameterMemuenesNode.AppendChild(ListeNode);
                }
            }
            return ParameterMemuenesNode;
        }
        /// <summary>
        /// Lesen aller Basisdaten als XmlNode Objekt 
        /// </summary>
        /// <param name="XmlDoc"> XmlDocument Objekt der aktuellen Dokument.</param>
        /// <returns> Neuer oder gefüllter XmlNode.</returns>
        public XmlNode GetXml(XmlDocument XmlDoc)
        {
            if (XmlDoc == null)
            {
                return null;
            }

            // Same shape as WriteXml but built from GetXml of each parameter.
            XmlNode ParameterListeNode = XmlDoc.CreateElement("Parameters");
            XmlNode ListeNode;
            foreach (FreeParameterBase Parameter in mChildren.Values)
            {
                if ((ListeNode = Parameter.GetXml(XmlDoc)) != null)
                {
                    ParameterListeNode.AppendChild(ListeNode);
                }
            }
            return ParameterListeNode;
        }
        /// <summary>
        /// ICloneable Interface Member
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // Cloning this copy is not supported and always returns null.
            return null;
        }
    }
}
