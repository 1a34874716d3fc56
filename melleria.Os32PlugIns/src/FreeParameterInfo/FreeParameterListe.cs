namespace melleria.Os32PlugIns.FreeParameterInfo
{
    using System;
    using System.Xml;
    using System.IO;

    /// <summary>
    /// Root of the free parameter tree: owns the menu collection, the file wrapper handed down to
    /// every menu, the safety flags and the XML file last loaded or saved.
    /// </summary>
    public class FreeParameterListe : ICloneable
    {
        string mName;
        Os32FreeParameterPlugIn mParent;
        Wrapper.Os32FileWrapper mFileWrapper;
        FreeParameterMenues mMenues;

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
        public Os32FreeParameterPlugIn Parent
        {
            get
            {
                return mParent;
            }
        }
        public Wrapper.Os32FileWrapper FileWrapper
        {
            get
            {
                return mFileWrapper;
            }
        }
        /// <summary>
        /// Stores the wrapper here and pushes the same reference into every menu's parameter list,
        /// so menus added after this call keep whatever wrapper they had before.
        /// </summary>
        public void SetFileWrapper(ref Wrapper.Os32FileWrapper Source)
        {
            mFileWrapper = Source;
            // Assumes the menus are already built; call this after Load or ReadAll has filled the
            // list, not before.
            foreach (FreeParameterMenu Menu in mMenues.Children.Values)
            {
                Menu.Parameters.SetFileWrapper(ref Source);
            }
        }
        /// <summary>
        /// Die Menüs der Parameterliste.
        /// </summary>
        public FreeParameterMenues Menues
        {
            get
            {
                return mMenues;
            }
        }
        /// <summary>
        /// Prüft ob das Menu vorhanden ist.
        /// </summary>
        /// <param name="Menuname"> Name des Menu.</param>
        /// <returns> True wenn das Menu vorhanden ist, sonst false.</returns>
        public bool Exist(string Menuname)
        {
            // Short-circuits on an empty menu list, so the menu lookup never runs when nothing is
            // loaded.
            if (mMenues.Count == 0)
            {
                return false;
            }
            else
            {
                return mMenues.Exist(Menuname);
            }
        }
        /// <summary>
        /// Prüft ob der Parameter im Menu vorhanden ist.
        /// </summary>
        /// <param name="Menuname"> Name des Menu.</param>
        /// <param name="Parametername"> Name des Parameter.</param>
        /// <returns> True wenn der Parameter vorhanden ist, sonst false.</returns>
        public bool Exist(string Menuname, string Parametername)
        {
            return mMenues.Exist(Menuname, Parametername);
        }
        /// <summary>
        /// Gibt true zurück wenn es keine Menüs gibt.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return mMenues.Count == 0;
            }
        }

        /// <summary>
        /// Starts in programming state; it only changes through UpdateUnitSafetyInformation, and
        /// only while IsSafety is true.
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
        /// Setzt den Zustand der Unit und gibt die Information an alle Menüs weiter.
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
            // A non-safety unit is forced back to programming whatever state the message carries;
            // the message is still forwarded to every menu so they apply the same rule.
            if (_IsSafety)
            {
                // Msg is dereferenced only on this branch, but the forwarding call below passes it
                // on in both branches.
                _SafetyUnitStates = Msg.State;
            }
            else
            {
                _SafetyUnitStates = eSafetyUnitStates.StateProgramming;
            }
            mMenues.UpdateUnitSafetyInformation(Msg);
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
            // The flag is stored first so menus read the new value if they query back while
            // updating.
            _IsSafety = IsSafety;
            mMenues.UpdateIsSafety(_IsSafety);
        }

        XmlDocument _xmlDoc = new XmlDocument();
        FileInfo _FileInformation = null;
        /// <summary>
        /// Informaton über die Datei, welche geladen oder zuletzt gespeichert wird.
        /// Die Struktur enthaelt den Ordner Pfad und Dateimanen.
        /// </summary>
        public FileInfo FileInformation
        {
            get
            {
                return _FileInformation;
            }
        }
        /// <summary>
        /// Interne Methode um das Event des Setzen der Informationen der Datei auzulösen.
        /// </summary>
        /// <param name="NewInfo"> Dateistruktur welche das Event triggern soll.</param>
        void OnFileInformationChanged(FileInfo NewInfo)
        {
            // The field is updated before the event fires, so handlers reading FileInformation
            // already see the new file.
            _FileInformation = NewInfo;
            if (FileInformationChanged != null)
            {
                FileInformationChanged(this, new System.EventArgs());
            }
        }
        /// <summary>
        /// Event welches immer dann ausgelöst wird wenn in der Klasse eine neue Datei geladen wird.
        /// </summary>
        public event System.EventHandler FileInformationChanged = null;

        /// <summary>
        /// Parameterless form takes the type name as object name and has no parent.
        /// </summary>
        public FreeParameterListe()
        {
            InitData(GetType().Name, null);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="Name"></param>
        /// <param name="Parent"></param>
        public FreeParameterListe(string Name, Os32FreeParameterPlugIn Parent)
        {
            // Any exception from initialisation is swallowed; the object can then be left without
            // a menu collection and later calls throw a null reference.
            try
            {
                InitData(Name, Parent);
            }
            catch (System.Exception except)
            {
                string Message = except.Message;
            }
        }

        /// <summary>
        /// Initialisierung.
        /// </summary>
        /// <param name="Name"> Objektname.</param>
        /// <param name="Parent"> Parent Objekt</param>
        void InitData(string Name, Os32FreeParameterPlugIn Parent)
        {
            mName = Name;
            mParent = Parent;
            mFileWrapper = null;
            mMenues = new FreeParameterMenues("Menues", this);
        }
        /// <summary>
        /// Parameterliste löschen.
        /// </summary>
        public void Clear()
        {
            mMenues.Clear();
        }

        /// <summary>
        /// Alle Parameter inizialisieren.
        /// </summary>
        /// <returns>Immer true.</returns>
        public bool Init()
        {
            // Both Init overloads do nothing and always return true.
            return true;
        }
        public bool Init(string Text, Action<string> GuiUpdate)
        {
            return true;
        }
        /// <summary>
        /// Alle Parameter der Parameterliste laden, von der Unit.
        /// </summary>
        /// <returns>Rückgabewert der Menüs, bei Fehler negativ.</returns>
        public int ReadAll()
        {
            // Result comes straight from the menus: negative on failure, otherwise the last
            // command value.
            return mMenues.Read();
        }

        public int ReadAll(string Text, Action<string> GuiUpdate)
        {
            return mMenues.Read(Text, GuiUpdate);
        }
        /// <summary>
        /// Alle Parameter der Parameterliste speichern, in die Unit.
        /// </summary>
        /// <returns>Rückgabewert der Menüs, bei Fehler negativ.</returns>
        public int WriteAll()
        {
            return mMenues.Write();
        }
        /// <summary>
        /// Alle Parameter der Parameterliste Werte in einem cvs-Format auslesen.
        /// </summary>
        /// <param name="Delimeter">Trennzeichen für die Felder.</param>
        /// <returns>String im cvs-Format.</returns>
        public string GetCvsFormat(string Delimeter)
        {
            string Values = string.Empty;
            // An empty delimiter falls back to a semicolon; a null delimiter throws on the length
            // check.
            string NewDelimeter = ";";

            if (Delimeter.Length > 0)
            {
                NewDelimeter = Delimeter;
            }

            // Output is a title line, a header line with six columns, then one row per parameter
            // from the menus and a closing newline.
            Values += "BasisParameterList" + "\n";
            Values += "MenuName" + NewDelimeter;
            Values += "Name" + NewDelimeter;
            Values += "Code" + NewDelimeter;
            Values += "Value" + NewDelimeter;
            Values += "Minimum" + NewDelimeter;
            Values += "Maximum" + "\n";

            Values += mMenues.GetCvsFormat(NewDelimeter);
            Values += "\n";
            return Values;
        }

        #region Datei laden und speichern

        /// <summary>
        /// Lädt die Parameterdatei welche im System geöffnet wurde.
        /// </summary>
        /// <param name="FileInformation"> Informaton über die Datei, welche geladen oder zuletzt gespeichert wird.
        /// Die Struktur enthaelt den Ordner Pfad und Dateimanen.</param>
        /// <returns></returns>
        public bool Load(FileInfo FileInformation)
        {
            // Missing or absent file: the menus are reset to the standard list and false is
            // returned, so callers always get a usable list.
            if (FileInformation == null)
            {
                mMenues.MakeStandardList();
                return false;
            }
            else
                if (!FileInformation.Exists)
            {
                mMenues.MakeStandardList();
                return false;
            }

            // The file information and its change event are set before parsing, so they point at
            // the new file even when parsing fails further down.
            OnFileInformationChanged(FileInformation);
            try
            {
                // No resolver, so external entities or DTDs referenced by the file are not
                // fetched.
                _xmlDoc.XmlResolver = null;
                _xmlDoc.Load(FileInformation.FullName);
                XmlNode RootNode = _xmlDoc.DocumentElement;
                // Lesen vom Unit
                XmlNode Os60Unit = RootNode["Unit"];
                // Structural gaps (Unit, FreeParameters, ParameterList, Menus) return false
                // without rebuilding the standard list, unlike the exception path below.
                if (Os60Unit == null)
                {
                    return false;
                }
                XmlNode Os60Modul = Os60Unit["FreeParameters"];
                if (Os60Modul == null)
                {
                    return false;
                }

                // An absent or empty Name attribute keeps the current object name rather than
                // clearing it.
                string Name = "";
                foreach (XmlAttribute attri in Os60Modul.Attributes)
                {
                    switch (attri.Name)
                    {
                        case "Name":
                            Name = attri.InnerText;
                            break;
                        default:
                            break;
                    }
                }

                // Laden des Namens, kein Fehler wenn es keinen gibt.
                if (!string.IsNullOrEmpty(Name))
                {
                    mName = Name;
                }

                XmlNode PList = Os60Modul["ParameterList"];
                if (PList == null)
                {
                    return false;
                }

                XmlNode MainListe = PList["Menus"];

                if (MainListe == null)
                {
                    return false;
                }

                // Result of loading depends on the menus; nothing clears existing menus here, so
                // that is left to ReadXml.
                return mMenues.ReadXml(MainListe);
            }
            catch (System.Exception)
            {
                // Any parse or read error replaces the content with the standard list.
                mMenues.MakeStandardList();
                return false;
            }
        }
        /// <summary>
        /// Speichert die aktuelle Parameterdatei in die übergebene, bereits vorhandene Datei.
        /// </summary>
        /// <param name="FileInformation"> Informaton über die Datei, welche geladen oder zuletzt gespeichert wird.
        /// Die Struktur enthaelt den Ordner Pfad und Dateimanen.</param>
        /// <param name="Identifier"> Structur mit Daten im System zur Verfügung stehen. Das geöfnete Device...</param>
        /// <returns></returns>
        public bool Save(FileInfo FileInformation, UnitIdentifier Identifier)
        {
            // Save only writes into an already existing file; a new path returns false and nothing
            // is written.
            if (FileInformation == null)
            {
                return false;
            }
            else
                if (!FileInformation.Exists)
            {
                return false;
            }
            if (Identifier == null)
            {
                return false;
            }

            // XML - Dateistruktur erzeugen
            XmlDeclaration xmldecl = _xmlDoc.CreateXmlDeclaration("1.0", "utf-8", "yes");
            // The written tree is Os60/Unit/FreeParameters/ParameterList/Menus, the one Load reads.
            XmlNode RootNode = _xmlDoc.CreateElement("Os60");

            // Unit Element liste
            XmlNode Os60Unit = _xmlDoc.CreateElement("Unit");
            // The Name attribute of Unit carries the identifier's firmware text.
            Os60Unit.Attributes.Append(ErzeugeXmlAttribute(_xmlDoc, "Name", Identifier.Firmware));
            Os60Unit.Attributes.Append(ErzeugeXmlAttribute(_xmlDoc, "Family", Identifier.Family));

            // Modul Element liste
            XmlNode Os60Modul = _xmlDoc.CreateElement("FreeParameters");

            // ParameterList Element liste
            XmlNode List = _xmlDoc.CreateElement("ParameterList");

            // Unit Parameterliste
            XmlNode MainListe = mMenues.WriteXml(_xmlDoc);
            // A null menu node still produces an empty ParameterList element.
            if (MainListe != null)
            {
                List.AppendChild(MainListe);
            }
            Os60Modul.AppendChild(List);
            Os60Unit.AppendChild(Os60Modul);
            RootNode.AppendChild(Os60Unit);
            // The shared document is emptied only after the new tree is built from it, because its
            // nodes must be created by the same document they are appended to.
            _xmlDoc.RemoveAll();
            _xmlDoc.AppendChild(RootNode);
            // The declaration has to be inserted in front of the root to be the first node of the
            // file.
            _xmlDoc.InsertBefore(xmldecl, RootNode);
            _xmlDoc.Save(FileInformation.FullName);
            return true;
        }

        /// <summary>
        /// Hilfsfunktion für das Erstellen der Xml-Attribute
        /// </summary>
        /// <param name="XmlDoc">XmlDocument</param>
        /// <param name="Name">Name des Attributes.</param>
        /// <param name="Value">Wert des Attributes.</param>
        /// <returns></returns>
        XmlAttribute ErzeugeXmlAttribute(XmlDocument XmlDoc, string Name, string Value)
        {
            XmlAttribute Attribut = XmlDoc.CreateAttribute(Name);
            Attribut.InnerText = Value;
            return Attribut;
        }
        #endregion
        /// <summary>
        /// ICloneable Interface Member, kopiert die Parameterliste im Safety Mode. 
        /// Dabei werden nicht die Parameterwert im Programming und Measurement Modul geändert.
        /// </summary>
        /// <returns> Klon von der aktuellen Parameterliste.</returns>
        public object Clone()
        {
            // The clone is a detached copy of the menus, not another FreeParameterListe; callers
            // must cast to FreeParameterMenuesBase.
            FreeParameterMenuesBase NewList = (FreeParameterMenuesBase)mMenues.Clone();
            if (NewList == null)
            {
                return null;
            }

            return NewList;
        }
    }
}
