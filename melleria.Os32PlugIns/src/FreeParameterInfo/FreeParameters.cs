namespace melleria.Os32PlugIns.FreeParameterInfo
{
    using System;
    using System.Collections.Generic;
    using System.Xml;

    /// <summary>
    /// Liste der Freien Parameter. Liste enthält Code, Bezeichnung, Wert, Einheit und andere Eigenschaften
    /// eines Freien Parameters.
    /// </summary>
    public class FreeParameters : ICloneable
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
        FreeParameterMenu mParent;
        /// <summary>
        /// Parentobjekt.
        /// </summary>
        public FreeParameterMenu Parent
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
        Wrapper.Os32FileWrapper mFileWrapper;
        public Wrapper.Os32FileWrapper FileWrapper
        {
            get
            {
                return mFileWrapper;
            }
        }
        /// <summary>
        /// The wrapper reference is pushed into every current parameter; parameters added later
        /// keep the wrapper they were constructed with.
        /// </summary>
        public void SetFileWrapper(ref Wrapper.Os32FileWrapper Source)
        {
            mFileWrapper = Source;
            foreach (FreeParameter Parameter in mChildren.Values)
            {
                Parameter.SetFileWrapper(ref Source);
            }
        }
        /// <summary>
        /// Dictionary mit den Daten.
        /// </summary>
        Dictionary<string, FreeParameter> mChildren = new Dictionary<string, FreeParameter>();
        /// <summary>
        /// Dictionary mit den Daten.
        /// </summary>
        public Dictionary<string, FreeParameter> Children
        {
            get
            {
                return mChildren;
            }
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
        public FreeParameter this[string Key]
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
            // Replaces only an existing key; unknown keys are ignored.
            set
            {
                if (Exist(Key))
                {
                    mChildren[Key] = value;
                }
            }
        }
        /// <summary>
        /// Liefert das FreeParameter Objekt mit dem eingegebene Namen, oder null falls nicht vorhanden.
        /// </summary>
        /// <param name="ParameterName"> Der Name des Parameter.</param>
        /// <returns> Gibt das FreeParameter Objekt mit dem eingegebene Namen, oder null falls nicht vorhanden.</returns>
        public FreeParameter GetByName(string ParameterName)
        {
            if (mChildren.Count == 0)
            {
                return null;
            }
            foreach (FreeParameter Parameter in mChildren.Values)
            {
                // Linear, case-sensitive scan returning the first match; a null Name throws.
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
            foreach (FreeParameter Parameter in mChildren.Values)
            {
                if (Parameter.Name.Equals(Name))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Replaces all content with seven placeholder parameters, named FreeParameter 0 to
        /// FreeParameter 6 with codes x0 to x6 and 16 as the fourth constructor argument.
        /// </summary>
        public void MakeStandardList()
        {
            mChildren.Clear();
            for (int i = 0; i < 7; i++)
            {
                string Name = "FreeParameter " + i.ToString();
                string Code = "x" + i.ToString();
                var Wert = new FreeParameter(Name, "", Code, 16, this);
                // Add throws if two placeholders produce the same Key.
                mChildren.Add(Wert.Key, Wert);
            }
        }

        #region SAFETY Unterstützung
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
            // A non-safety unit always reports programming; the message still reaches every
            // parameter.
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
            // Flag is set before propagation so children can read it back from the parent.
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
        public FreeParameters(FreeParameterMenu Parent)
        {
            mName = "FreeParameters";
            mParent = Parent;
            mFileWrapper = null;
            _StatusString = string.Empty;
        }
        /// <summary>
        /// Alle Parameterwerte der Parameterliste laden.
        /// </summary>
        /// <returns> Gibt, bei Fehler negativ, bzw den letzten Kommandowert.</returns>
        public int Read()
        {
            // -10000 is returned unchanged when the collection is empty.
            int ReplyValue = -10000;
            foreach (FreeParameter Value in mChildren.Values)
            {
                // Errors are not checked: every parameter is read and only the last result and
                // status text survive, so an early failure can be masked by a later success.
                ReplyValue = Value.Read();
                _StatusString = Value.StatusString;
            }
            return ReplyValue;
        }
        /// <summary>
        /// Alle Parameterwerte der Parameterliste laden.
        /// </summary>
        /// <param name="Text"> Die Status-Bar oder Label welches verwendet wird, wird aktuallisiert, Übergabe 
        /// des aktuellen Comemndotexten .</param>
        /// <param name="GuiUpdate"> Die AktionMethode der GUI welche den StatusBartext setzt und neu zeichnet</param>
        /// <returns> Gibt, bei Fehler negativ, bzw den letzten Kommandowert.</returns> 
        public int Read(string Text, Action<string> GuiUpdate)
        {
            int ReplyValue = -10000;
            foreach (FreeParameter Value in mChildren.Values)
            {
                if (GuiUpdate != null)
                {
                    // Progress text uses the parameter's Id, its position at load time.
                    GuiUpdate(Text + " - Load special parameter [" + Value.Id.ToString() + "]");
                }
                ReplyValue = Value.Read();
                _StatusString = Value.StatusString;
            }
            return ReplyValue;
        }
        /// <summary>
        /// Alle Parameterwerte der Parameterliste von der Unit lesen, und mit den Werten im Objekt vergleichen.
        /// </summary>
        /// <returns> Gibt im Fehlerfall negative werte zurück,, ansonsten 0.</returns>
        public int ReadBack()
        {
            // ReplyValue starts at 1 and keeps copying each status until a status of 0 arrives,
            // after which it stays 0; e.g. statuses 2, 0, 1 give 0, statuses 2, 1 give 1.
            int ReplyValue = 1;
            int Status = -10000;
            foreach (FreeParameter Value in mChildren.Values)
            {
                Status = Value.ReadBack();
                _StatusString = Value.StatusString;
                // The first negative status stops the pass; later parameters are not read back.
                if (Status < 0)
                {
                    return Status;
                }
                if (ReplyValue != 0)
                {
                    ReplyValue = Status;
                }
            }
            // An empty collection returns 1.
            return ReplyValue;
        }
        /// <summary>
        /// Alle Parameterwerte der Parameterliste von der Unit lesen, und mit den Werten im Objekt vergleichen.
        /// </summary>
        /// <param name="Text"> Die Status-Bar oder Label welches verwendet wird, wird aktuallisiert, Übergabe 
        /// des aktuellen Comemndotexten .</param>
        /// <param name="GuiUpdate"> Die AktionMethode der GUI welche den StatusBartext setzt und neu zeichnet</param>
        /// <returns> Gibt im Fehlerfall negative werte zurück,, ansonsten 0.</returns>
        public int ReadBack(string Text, Action<string> GuiUpdate)
        {
            int ReplyValue = 1;
            int Status = -10000;
            foreach (FreeParameter Value in mChildren.Values)
            {
                if (GuiUpdate != null)
                {
                    GuiUpdate(Text + " - Readback special parameter [" + Value.Id.ToString() + "]");
                }
                Status = Value.ReadBack();
                _StatusString = Value.StatusString;
                if (Status < 0)
                {
                    return Status;
                }
                if (ReplyValue != 0)
                {
                    ReplyValue = Status;
                }
            }
            return ReplyValue;
        }
        /// <summary>
        /// Lesen der Parameter nach einem erfolgten Setzen der Parameterwerte.
        /// Es sollten die 1 Werte aus dem Kommandostack gelesen werden.
        /// Werte bleiben hier unverändert.
        /// </summary>
        /// <returns>Gibt im Fehlerfall negative werte zurück,, ansonsten 0.</returns>
        public int ReadBackTransmited()
        {
            // Stops at the first negative result; an empty collection returns -10000.
            int ReplyValue = -10000;
            foreach (FreeParameter Para in mChildren.Values)
            {
                ReplyValue = Para.ReadBackTransmited();
                _StatusString = Para.StatusString;
                if (ReplyValue < 0)
                {
                    return ReplyValue;
                }
            }
            return ReplyValue;
        }
        /// <summary>
        /// Alle Parameterwerte der Parameterliste konvertieren, und schreiben.
        /// </summary>
        /// <returns> Gibt im Fehlerfall negative werte zurück,, ansonsten 0.</returns>
        public int Write()
        {
            // Writes in dictionary order and aborts on the first negative reply, leaving later
            // parameters unwritten; empty collection gives -10000.
            int ReplyValue = -10000;
            foreach (FreeParameter Value in mChildren.Values)
            {
                ReplyValue = Value.Write();
                _StatusString = Value.StatusString;
                if (ReplyValue < 0)
                {
                    return ReplyValue;
                }
            }
            return ReplyValue;
        }
        /// <summary>
        /// Alle geänderten Parameterwerte der Parameterliste konvertieren, und schreiben.
        /// </summary>
        /// <returns> Gibt im Fehlerfall negative werte zurück,, ansonsten 0.</returns>
        public int WriteChanged()
        {
            int ReplyValue = -10000;
            foreach (FreeParameter Value in mChildren.Values)
            {
                // Unchanged parameters count as result 1 without contacting the unit, so a list
                // with nothing changed returns 1.
                if (Value.ParameterStatus == FreeParameter.eParameterStatus.cIS_CHANGED)
                {
                    ReplyValue = Value.Write();
                }
                else
                {
                    ReplyValue = 1;
                }
                // Status text is taken even from skipped parameters, so it can reflect an earlier
                // operation.
                _StatusString = Value.StatusString;
                if (ReplyValue < 0)
                {
                    return ReplyValue;
                }
            }
            return ReplyValue;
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

            foreach (FreeParameter Value in mChildren.Values)
            {
                Values += MenuName + Delimeter + Value.GetCvsFormat(Delimeter);
            }
            return Values;
        }
        /// <summary>
        /// Lädt alle FreeParameter Objekte aus dem XmlNode Objekt,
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

            foreach (XmlNode Node in XmlRoot.ChildNodes)
            {
                switch (Node.Name)
                {
                    case "Parameter":
                        var liste = new FreeParameter(this);
                        // Unparseable parameters are dropped and duplicate keys keep the first
                        // entry; the method still returns true.
                        if (liste.ReadXml(Node))
                        {
                            if (!mChildren.ContainsKey(liste.Key))
                            {
                                // Id is the insertion index among accepted entries.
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
        /// Speichern aller vorhanden FreeParameter Objekte zu einem XmlNode Objekt für das Speichern der Konfiguration.
        /// </summary>
        /// <param name="XmlDoc"> XmlDocument Objekt der aktuellen Dokument.</param>
        /// <returns> Neuer oder gefüllter XmlNode.</returns>
        public XmlNode WriteXml(XmlDocument XmlDoc)
        {
            if (XmlDoc == null)
            {
                return null;
            }

            XmlNode ParameterMemuenesNode = XmlDoc.CreateElement("Parameters");
            XmlNode ListeNode;
            foreach (FreeParameter Menue in mChildren.Values)
            {
                if ((ListeNode = Menue.WriteXml(XmlDoc)) != null)
                {
                    ParameterMemuenesNode.AppendChild(ListeNode);
                }
            }
            return ParameterMemuenesNode;
        }
        /// <summary>
        /// ICloneable Interface Member
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // The clone is a FreeParametersBase with no parent, not a FreeParameters, so it
            // carries no file wrapper and cannot talk to the unit.
            var NewList = new FreeParametersBase(null);
            NewList.Name = mName;

            FreeParameterBase Para = null;

            foreach (var Value in mChildren.Values)
            {
                // Each parameter's Clone must return a FreeParameterBase or this cast throws.
                Para = (FreeParameterBase)Value.Clone();
                // Parent is redirected to the new list so the copy holds no link back to this
                // menu.
                Para.Parent = NewList;

                // Duplicate keys in the copy keep the first parameter; the later one is formatted
                // and discarded.
                if (!NewList.Children.ContainsKey(Para.Key))
                {
                    NewList.Children.Add(Para.Key, Para);
                }
                else
                {
                    string Aha = Para.GetCvsFormat(";");
                }
            }
            return NewList;
        }
    }
}
