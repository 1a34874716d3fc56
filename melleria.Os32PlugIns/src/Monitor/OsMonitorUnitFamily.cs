/*
 * Keeps the monitor units of one device family in a sorted dictionary, keyed by upper-cased
 * firmware string, and resolves a requested firmware to the unit that fits it best. The
 * dictionary's FirmwareComparer orders keys as special firmware (eight leading digits) first, then
 * standard firmware (two letters, five digits, one letter), each compared on its first eight
 * characters only. Load reads the Firmware nodes of a Family XML node into units and then rebuilds
 * the FirmwareTestGroupList from the dictionary keys. The indexer and SetCurrent search that list,
 * so Load (or another call to Generate) must run before lookups can find anything besides exact
 * keys. The nested classes split a firmware string into group and version, group entries by
 * prefix, and pick the highest stored version not above the one requested.
 */
using System;
using melleria;
using melleria.Os32PlugIns;
using melleria.Os32PlugIns.Wrapper;
using System.Collections;
using System.Xml;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;



namespace melleria.Os32PlugIns.Monitor
{
  public class OsMonitorUnitFamily :IOsMonitorFamilyBase<OsMonitorUnit>
  {
    #region enums
    /// <summary>
    /// Result of classifying a firmware string; NoFirmware is zero and so is the default for
    /// unclassified entries.
    /// </summary>
    internal enum eFirmwareType
    {
      NoFirmware= 0,
      StandardFirmware,
      SpecialFirmware
    }
    #endregion

    #region Property´s

    /// <summary>
    /// Upper-cased on every read, so a name loaded as "abc12" is reported as "ABC12" although _Name
    /// keeps the loaded casing.
    /// </summary>
    public string Name
    {
      get { return _Name.ToUpper(); }
    }

    public string FileVersion
    {
      get { return _FileVersion; }
    }

    public Version Version
    {
      get { return _Version; }
    }

    public DirectoryInfo DirectoryInfo
    {
      get { return _DirectoryInfo; }
    }
    #endregion
    #region Filepath
    /// <summary>
    /// Sets _DirectoryInfo to the parent's monitor file directory joined with _Name by a backslash,
    /// e.g. parent "C:\mon" and name "STANDARD" give "C:\mon\STANDARD"; returns false without
    /// touching _DirectoryInfo when there is no parent or parent directory, and swallows exceptions
    /// from an invalid path.
    /// </summary>
    private bool BuildDirectoryInfo()
    {
      if (_Parent == null)
      {
        return false;
      }
      DirectoryInfo ParentInfo= _Parent.MonitorFileListDirectory;
      if (ParentInfo == null)
      {
        return false;
      }

      string name= ParentInfo.FullName + "\\" + _Name;
      try
      {
        _DirectoryInfo = new DirectoryInfo(name);
        return true;
      }
      catch (Exception e )
      {
        string s= e.Message;
        return false;
      }
    }


    /// <summary>
    /// Creates the folder held in _DirectoryInfo if it is missing; needs BuildDirectoryInfo or the
    /// path overload to have set _DirectoryInfo first, otherwise it returns false.
    /// </summary>
    private bool CreateDirectory()
    {
      if (_DirectoryInfo == null)
      {
        return false;
      }
      try
      {
        if (!_DirectoryInfo.Exists)
        {
          _DirectoryInfo.Create();
        }
        return true;
      }
      catch (Exception e)
      {
        string s= e.Message;
        return false;
      }
    }

    #endregion
    #region Property´s
    public Os32FileWrapper FileWrapper
    {
      get { return _FileWrapper; }
    }

    /// <summary>
    /// Bei Neuzugriff das Filewrapper-Objekt in der gesammten Liste updaten.
    /// </summary>
    /// <param name="Source"></param>
    public virtual void SetFileWrapper(ref Os32FileWrapper Source)
    {
      // The wrapper is stored here and handed to every unit already in the list; units added later
      // do not receive it through this method.
      _FileWrapper = Source;
      foreach (OsMonitorUnit item in _UnitList.Values)
      {
        // The cast makes the call bind to the safety type's own SetFileWrapper even if that method
        // hides rather than overrides the base one.
        if (item is OsMonitorUnitSafety)
        {
          ((OsMonitorUnitSafety)item).SetFileWrapper(ref Source);
        }
        else
        {
          item.SetFileWrapper(ref Source);
        }
      }
    }

    public OsMonitorUnitFamilyList Parent
    {
      get { return _Parent; }
      // Assigning a parent immediately recomputes the folder path from the new parent's directory.
      set
      {
        _Parent = value;
        BuildDirectoryInfo();
      }
    }

    public virtual eOsMonitorType OsMonitorType
    {
      get { return _OsMonitorType; }
    }

    public SortedDictionary<string, OsMonitorUnit> UnitList
    {
      get
      {
        return _UnitList;
      }
    }

    public void Clear()
    {
      _UnitList.Clear();
    }

    /// <summary>
    /// ContainsKey uses FirmwareComparer, so a key matches when its first eight characters compare
    /// equal, not only on an exact string match.
    /// </summary>
    public bool Exist(string SoftwareVersion)
    {
      return  _UnitList.ContainsKey(SoftwareVersion.ToUpper()) ;
    }


    /// <summary>
    /// Unit basierend auf einer passenden Firmwareversion suchen
    /// Firmware im Namen immer überschreiben, da es Probleme mit klein <-> gross schreibung gegeben hat
    /// zwischen alter und neuer Sortierung in der Datenstruktur.
    /// 
    /// Lösung:  erst test auf valide Firmware, welche die valide Gruppe , std oder special wieder
    /// liefert und SearchValidEntry kommt zu ergebnis:
    /// 
    /// "" Firmware passt nicht zur Family
    /// "STANDARD"  Family exist
    /// oder FirmwarStringName.ToUpper() wenn Sonder-FW, da nach dem bool know Name / known Gruppe Prinzip
    /// gefunden wurde bzw. passend ist.
    /// 
    /// Mit dieser Funktion wird dan ein String gearbeitet uns as Ergebnis ein auf dem String referenziertes
    /// Unit-Objekt ermittelt.
    /// z.B hole  D310/20/AA/MM50/03 = SO1
    /// ist die Firmware bekannt, ( nach der genannten Reihenfolge ist D310/20/AA eine bekannte Gruppe
    /// so wird wenn möglich ein passendes FimrwareVersion Objekt gelifert.
    /// In diesem Fall hat die Group "D310/20/AA" die MM50/02/AA und MM50/03/AA liefert
    /// und das neuste "MM50/03/AA" wird als String zurückgegeben, um das passende Unit-Objekt zu referenzien.
    /// </summary>
    /// <param name="SoftwareVersion"></param>
    /// <returns></returns>
    public OsMonitorUnit this[string SoftwareVersion]
    {
      get
      {
        // refer to safty object
        string Test = _FirmwareTestGL.SearchValidEntry(SoftwareVersion); // returns .ToUpper()

        // Test is "" when the firmware is unknown or its group is missing, "STANDARD" when the
        // group exists but all its versions are higher, or the full stored key of the chosen
        // version.
        if (!_UnitList.ContainsKey(Test))
        {
          return null;
        }
        else
        {
          // Lookup has a side effect: a successful read also makes the found unit the current one.
          _Current = _UnitList[Test];
          if (_Current is OsMonitorUnitSafety)
          {
            return (OsMonitorUnitSafety)_Current;
          }
          return _Current;
        }
      }
    }

    /// <summary>
    /// Duplicates are judged by the comparer, so a second entry whose first eight characters equal
    /// an existing key is rejected and the first one stays.
    /// </summary>
    private bool Add(OsMonitorUnit NewEntry)
    {
      if (Exist(NewEntry.SoftwareVersion))
      {
        return false;
      }

      // Keys are stored upper-cased, which is what lets lookups after Generate hand back strings
      // that match them.
      _UnitList.Add(NewEntry.SoftwareVersion.ToUpper(), NewEntry);
      return true;
    }
    /// <summary>
    /// Returns the last unit chosen by the constructors, the indexer or SetCurrent; it is set in
    /// both constructors, so it is not null right after construction.
    /// </summary>
    public virtual OsMonitorUnit Current
    {
      get
      {
        if (_Current is OsMonitorUnitSafety)
        {
          return (OsMonitorUnitSafety)_Current;
        }
        return _Current;
      }
    }

    /// <summary>
    /// _UnitList["STANDARD"]
    /// </summary>
    public virtual void SetCurrent(string SoftwareVersion)
    {
      // Resolves the unit for a firmware string, preferring the best-fitting version found by the
      // indexer and falling back to the exact key.
      if (!Exist(SoftwareVersion))
      {
        // A safety family falls back to its default "STANDARD" entry when the exact key is absent,
        // without searching the version groups.
        if (_OsMonitorType == eOsMonitorType.Safety)
        {
          _Current= _UnitList["STANDARD"];
          return;
        }

        // For a standard family this may set _Current to null when the indexer finds no fitting
        // unit.
        _Current = this[SoftwareVersion];
        return;
      }


      // The indexer is called up to three times here; each successful call already sets _Current,
      // so the assignments below only confirm it.
      if (this[SoftwareVersion] == null)
      {
        // The key exists but the group search did not lead to it, e.g. before Generate has run, so
        // the exact key is used.
        _Current = _UnitList[SoftwareVersion.ToUpper()];
        return;
      }

      if (this[SoftwareVersion] is OsMonitorUnitSafety)
      {
        _Current = (OsMonitorUnitSafety)this[SoftwareVersion];
        return;
      }

      _Current = this[SoftwareVersion];
    }
  #endregion
    #region Fields

    /// <summary>
    /// Default family name; the single-argument constructor keeps it, while Load and the
    /// two-argument constructor replace it.
    /// </summary>
    private string _Name= "STANDARD";
    private string _FileVersion = "1.0.0.0";
    private Version _Version = new Version("1.0.0.0");
    private DirectoryInfo _DirectoryInfo = null;


    private Os32FileWrapper _FileWrapper = null;
    private OsMonitorUnitFamilyList _Parent = null;
    private eOsMonitorType _OsMonitorType = eOsMonitorType.Standard;
    /// <summary>
    /// get hole Unit mit der passenden Firmwareversion
    /// </summary>
    private SortedDictionary<string, OsMonitorUnit> _UnitList = new SortedDictionary<string, OsMonitorUnit>(new FirmwareComparer());
    /// <summary>
    /// Unit chosen by the last lookup; shared by the indexer, SetCurrent and Current.
    /// </summary>
    private OsMonitorUnit _Current = null;

    private MonitorXmlHelper _XmlHelper = new MonitorXmlHelper();
    private XmlDocument _xmlDoc = new XmlDocument();

    /// <summary>
    /// Version groups built from the dictionary keys by Load; empty until then, so SearchValidEntry
    /// returns "" for every firmware before loading.
    /// </summary>
    private FirmwareTestGroupList _FirmwareTestGL = new FirmwareTestGroupList();
    #endregion
    #region Ctor
    /// <summary>
    /// Standard family: resolves its folder from the parent and seeds the list with one default
    /// standard unit, which becomes current.
    /// </summary>
    public OsMonitorUnitFamily(OsMonitorUnitFamilyList Parent)
    {
      _Parent = Parent; ;
      BuildDirectoryInfo();
      GeneratedFirstEntry();
    }

    /// <summary>
    /// Named family that starts as a safety family with a default safety entry created for
    /// "STANDARD".
    /// </summary>
    public OsMonitorUnitFamily(string Name,OsMonitorUnitFamilyList Parent)
    {
      _Name = Name;
      _Parent = Parent;
      BuildDirectoryInfo();
      GeneratedFirstSafetyEntry();
    }
    #endregion
    #region FirstEntry
    /// <summary>
    /// Adds a default unit and selects it; the lookup uses the unit's own SoftwareVersion, which
    /// the comparer treats alike in any casing.
    /// </summary>
    private void GeneratedFirstEntry()
    {
      OsMonitorUnit NewEntry = new OsMonitorUnit(this);
      Add(NewEntry);
      _Current = _UnitList[NewEntry.SoftwareVersion];
    }
    /// <summary>
    /// Switches the family type to Safety before adding, so OsMonitorType reports Safety from this
    /// point on.
    /// </summary>
    private void GeneratedFirstSafetyEntry()
    {
      OsMonitorUnitSafety FirstEntry = new OsMonitorUnitSafety("STANDARD", this);
      // Defaultentry
      _OsMonitorType = eOsMonitorType.Safety;

      Add(FirstEntry);
      _Current = (OsMonitorUnitSafety)_UnitList[FirstEntry.SoftwareVersion];

    }
    #endregion

    #region XmlDataFile
    /// <summary>
    /// Ensures the family folder exists, then saves every unit; returns true once the folder
    /// exists, whatever the individual saves report.
    /// </summary>
    public bool Save()
    {
      if (!CreateDirectory())
      {
        return false;
      }

      foreach (OsMonitorUnit item in _UnitList.Values)
      {
        item.Save();
      }

      return true;
    }
    /// <summary>
    /// Rebuilds the family from a Family node: sets parent and name, creates the folder, loads each
    /// Firmware child as a standard or safety unit, then regenerates the version groups; returns
    /// false only for missing node, parent or name, or an uncreatable folder.
    /// </summary>
    public bool Load(XmlNode FamilyNode, OsMonitorUnitFamilyList Parent)
    {
      if (FamilyNode == null)
      {
        return false;
      }
      if (Parent == null)
      {
        return false;
      }

      _Parent = Parent;

      string Name = _XmlHelper.GetAttributeValue(FamilyNode, "Name");
      if (string.IsNullOrEmpty(Name))
      {
        return false;
      }

      // Names other than STANDARD are cut to five characters, the same length as a standard
      // firmware group name; e.g. "AB123XYZ" becomes "AB123".
      if (Name.ToUpper().Equals("STANDARD"))
      {
        _Name = "STANDARD";
      }
      else if (Name.Length > 5)
      {
        _Name = Name.Substring(0, 5);
      }
      else
      {
        _Name = Name;
      }

      // MonitorFileListDirectory must be non-null here; unlike BuildDirectoryInfo this path is not
      // checked before use.
      string fullpath = Path.Combine(_Parent.MonitorFileListDirectory.FullName, _Name);


      if (!CreateDirectory(fullpath))
      {
        return false;
      }

      // Only child elements named exactly "Firmware" are read; other children and Firmware nodes
      // without an OsMonitorType attribute are skipped.
      foreach (XmlNode item in FamilyNode.ChildNodes)
      {
        if (item.Name.Equals("Firmware", StringComparison.InvariantCulture))
        {
          string OsMonitorTypeName = _XmlHelper.GetAttributeValue(item, "OsMonitorType");
          if (!string.IsNullOrEmpty(OsMonitorTypeName))
          {
            switch (OsMonitorTypeName.ToUpper())
            {
              case "STANDARD":

                OsMonitorUnit st = new OsMonitorUnit(this);
                if (st.LoadXml(item, this))
                {
                  Add(st);
                }
                break;
              // The first safety firmware converts the family to a safety family by replacing a
              // standard default entry with a safety default; later safety nodes find the safety
              // default already there and leave it.
              case "SAFETY":
                // Falls der Standardeintrag passieren sollte = "NULL" da die alten XML kein OsMonitorType in der Description haben
                if (Exist("STANDARD"))
                {
                  // wenn der Standardeintrag noch nicht der Safetyeintrag ist
                  if (_UnitList["STANDARD"].OsMonitorType == eOsMonitorType.Standard)
                  {
                    // Removing before regenerating keeps Add from rejecting the new safety default
                    // as a duplicate of the old "STANDARD" key.
                    _UnitList.Remove("STANDARD");

                    GeneratedFirstSafetyEntry();
                  }
                }
                else
                {
                  GeneratedFirstSafetyEntry();
                }

                // Bei der safety Version muss file -> Folder -> Safety immer angelegt werden.
                OsMonitorUnitSafety sa = new OsMonitorUnitSafety(this);
                // Units whose XML fails to load are dropped silently; Add also drops those whose
                // first eight characters equal an existing key.
                if (sa.LoadXml(item, this))
                {
                  Add(sa);
                }
                break;
            }
          }
        }
      }

      // The sorted keys feed Generate; any exception is swallowed, leaving the group list empty or
      // partly built while Load still returns true.
      if( _UnitList.Keys.Count >0 )
      {
        string[] Keylist = new string[_UnitList.Keys.Count];
        try
        {
          _UnitList.Keys.CopyTo(Keylist, 0);
          _FirmwareTestGL.Generate(Keylist);
        }
        catch (Exception e)
        {
          string s= e.Message;
        }
      }
      return true;
    }


    /// <summary>
    /// Builds an Os100/Monitoring/Monitor/Family element tree with one child per unit except the
    /// exact-case "STANDARD" default; nodes are created by _xmlDoc but not attached to it.
    /// </summary>
    private XmlNode GetRootNode()
    {
      if (_xmlDoc == null) return null;

      // XML-Baum aufbauen
      XmlNode RootNode = _xmlDoc.CreateElement("Os100");

      XmlNode MonitoringNode = _xmlDoc.CreateElement("Monitoring");
      XmlNode MonitorNode = _xmlDoc.CreateElement("Monitor");
      XmlNode FamilyNode = GetFamilyNode();

      foreach (OsMonitorUnit item in _UnitList.Values)
      {
        // Case-sensitive check, so a default stored in another casing would be written out.
        if (!item.SoftwareVersion.Equals("STANDARD"))
        {
          XmlNode FirmwareNode = item.GetXml(_xmlDoc);
          if (FirmwareNode != null)
          {
            FamilyNode.AppendChild(FirmwareNode);

          }
        }
        
      }

      MonitorNode.AppendChild(FamilyNode);
      MonitoringNode.AppendChild(MonitorNode);
      RootNode.AppendChild(MonitoringNode);

      return RootNode;

    }

    /// <summary>
    /// Family element carrying only the stored _Name, not the upper-cased Name property.
    /// </summary>
    private XmlNode GetFamilyNode()
    {
      // Family
      XmlNode FamilyNode = _xmlDoc.CreateElement("Family");

      XmlAttribute nameAttr = ErzeugeXmlAttribute(_xmlDoc, "Name", _Name);

      FamilyNode.Attributes.Append(nameAttr);
      return FamilyNode;
    }


    private XmlAttribute ErzeugeXmlAttribute(XmlDocument XmlDoc, string Name, string Value)
    {
      XmlAttribute attribute = XmlDoc.CreateAttribute(Name);
      attribute.InnerText = Value;
      return attribute;
    }
    #endregion
    #region Filepath Check

    /// <summary>
    /// Same folder path as BuildDirectoryInfo, created through the path overload, which also
    /// replaces _DirectoryInfo.
    /// </summary>
    private bool CheckDirectory()
    {
      string fullpath = _Parent.MonitorFileListDirectory.FullName + "\\" + _Name;

      if (!CreateDirectory(fullpath))
      {
        return false;

      }

      return true;
    }

    /// <summary>
    /// Replaces _DirectoryInfo with the given path and creates the folder if it is missing.
    /// </summary>
    private bool CreateDirectory(string fullpath)
    {
      _DirectoryInfo = new DirectoryInfo(fullpath);
      try
      {
        if (!_DirectoryInfo.Exists)
        {
          _DirectoryInfo.Create();
        }

        return true;
      }
      catch
      {
        // On failure _DirectoryInfo is cleared, so the parameterless CreateDirectory will return
        // false until the path is rebuilt.
        _DirectoryInfo = null;
        return false;
      }
    }
    #endregion

    #region internal classes

    #region FirmwareComparer

    /// <summary>
    /// Orders firmware keys for the unit dictionary through Compare; CompareTo instead compares a
    /// stored name against another string and only works when that name passed FirmwareChecker.
    /// </summary>
    internal class FirmwareComparer : IComparable<string> , IComparer<string>
    {

      #region fields

			private string _Name= "";
			private bool _IsCorrectInitialised = false;

			/// <summary>
			/// check bei Namensvergabe ob dieser ungürltig ist bzw das Objekt nicht verwendet werden kann
			/// </summary>
			public string Name
    {

      get { return _Name; }
      set
      {
        // The flag is overwritten on every assignment, while _Name keeps its old value when the
        // new one is rejected.
        if ((_IsCorrectInitialised = FirmwareChecker(value)))
        {
          _Name = value;
        }
      }
    }



    #endregion
    #region Ctor
    public FirmwareComparer()
    {
    }

    public FirmwareComparer(string Name)
    {
      if ((_IsCorrectInitialised = FirmwareChecker(Name)))
      {
        _Name = Name;
      }
    }
    #endregion
    #region Pruefroutine


    /// <summary>
    /// teste zunächst auf Sonder FW weil die Algo bei D300 eine
    /// größere Trefferqoute hat.
    /// Nachteil  MM12... wird dagegen komplett geprüft.
    /// 
    /// 1.sonderfw
    /// 2.std
    /// 
    /// </summary>
    /// <param name="Firmware"></param>
    /// <returns></returns>
    public bool FirmwareChecker(string Firmware)
    {
      if (IsSonderFirmware(Firmware))
      {
        return true;
      }

      if (!IsStandardFirmware(Firmware))
      {
        return false;
      }

      return true;
    }


    /// <summary>
    /// Special firmware is tested first; the two patterns exclude each other, since one starts with
    /// digits and the other with letters.
    /// </summary>
    public OsMonitorUnitFamily.eFirmwareType GetFirmwareType(string Firmware)
    {
      if (IsSonderFirmware(Firmware))
      {
        return OsMonitorUnitFamily.eFirmwareType.SpecialFirmware;
      }

      if (!IsStandardFirmware(Firmware))
      {
        return  OsMonitorUnitFamily.eFirmwareType.NoFirmware;
      }

      return OsMonitorUnitFamily.eFirmwareType.StandardFirmware;
    }



    /// <summary>
    /// True only for a string of digits after trimming, of any length, e.g. " 0123 " but not
    /// "01.23".
    /// </summary>
    private static bool IsValidNumeric(string testData)
    {
      if (string.IsNullOrEmpty(testData))
      {
        return false;
      }

      Regex rxAlpha = new Regex(@"^[0-9]+$");
      return rxAlpha.IsMatch(testData.Trim());
    }

    /// <summary>
    /// Looks only at the first eight characters, which must all be digits; e.g. "12345678-X" is
    /// special, "1234567" is too short.
    /// </summary>
    private static bool IsSonderFirmware(string testData)
    {
      if (string.IsNullOrEmpty(testData))
      {
        return false;
      }

      if (testData.Length < 8)
      {
        return false;
      }
      if (testData.Length > 8)
      {
        testData = testData.Substring(0, 8);
      }

      Regex rxAlpha = new Regex(@"^[0-9]{8}");
      return rxAlpha.IsMatch(testData);
    }

    /// <summary>
    /// Besides the two literal names, needs eight leading characters shaped as two letters, five
    /// digits and one letter, e.g. "AB12345C".
    /// </summary>
    private static bool IsStandardFirmware(string testData)
    {
      if (string.IsNullOrEmpty(testData))
      {
        return false;
      }

      // This literal lets the comparer classify the default key as standard firmware, although
      // NameChecker does not.
      if (testData.ToUpper().Equals("STANDARD"))
      {
        return true;
      }
      if (testData.ToUpper().Equals("SAFTEYSTANDARD"))
      {
        return true;
      }
      if (testData.Length < 8)
      {
        return false;
      }
      if (testData.Length > 8)
      {
        testData = testData.Substring(0, 8);
      }

      Regex rxAlpha = new Regex(@"(^([A-Za-z]{2})([0-9]{3})([0-9]{2})([A-Za-z]{1}))");

      return rxAlpha.IsMatch(testData);
    }



    #endregion
    #region CompareTo-Implemantion

    #region Vergleich der Strings
    /// <summary>
    /// Prüfung erfolgt nach folgender Regel:
    /// 
    /// Wenn Instance nicht korrect=> 
    ///       abbruch, Objekt != Speicher.
    ///       
    /// Wenn Sonder FW?
    ///       wenn ja => zahlenvergleich
    /// 
    /// wenn Std FW?
    ///       wenn ja => ruld.toupper().compareTo(ruld.toUpper()
    ///
    /// </summary>
    /// <param name="other"></param>
    /// <returns></returns>
    public int CompareTo(string other)
    {
      // An uninitialised comparer always reports itself smaller, and an invalid other string is
      // always reported smaller than a valid name.
      if (!_IsCorrectInitialised)
      {
        return -1;
      }

      if (!FirmwareChecker(other))
      {
        return 1;
      }

      // Purely numeric names compare by value, e.g. "00000100" against "00000099" gives 1; digit
      // strings too long for int fall back to the fixed results below.
      if (IsValidNumeric(_Name))
      {
        if (IsValidNumeric(other))
        {
          int r = 0;

          if (int.TryParse(_Name, out r))
          {
            int x = 0;
            if (int.TryParse(other, out x))
            {
              return r.CompareTo(x);
            }
            else
            {
              return 1;
            }
          }
          else
          {
            return -1;
          }
        }
        else
        {
          return -1;
        }
      }

      // A numeric other string sorts before a non-numeric name.
      if (IsValidNumeric(other))
      {
        return 1;
      }

      return _Name.ToUpper().CompareTo(other.ToUpper());
    }
    #endregion

    #region Sortierung der Listeneinträge
    /// <summary>
    /// Vergleich der einzelnene Einträge in der SortList.
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <returns></returns>
    public int Compare(string x, string y)
    {
      // Dictionary ordering: any string that is not firmware sorts first and all such strings
      // count as equal, so the dictionary can hold at most one of them.
      OsMonitorUnitFamily.eFirmwareType xt = GetFirmwareType(x);
      OsMonitorUnitFamily.eFirmwareType yt = GetFirmwareType(y);

      if (xt == OsMonitorUnitFamily.eFirmwareType.NoFirmware && yt == OsMonitorUnitFamily.eFirmwareType.NoFirmware)
      {
        return 0;
      }

      if (xt == OsMonitorUnitFamily.eFirmwareType.NoFirmware)
      {
        return -1;
      }
      if (yt == OsMonitorUnitFamily.eFirmwareType.NoFirmware)
      {
        return 1;
      }

      // es wird ausschließlich mit Strings gearbeitet
      if (x.Length > 8)
      {
        // Only the first eight characters take part, so "12345678A" and "12345678B" compare equal
        // and count as the same key.
        x = x.Substring(0, 8);
      }
      if (y.Length > 8)
      {
        y = y.Substring(0, 8);
      }

      // Special firmware always sorts before standard firmware.
      if (xt == OsMonitorUnitFamily.eFirmwareType.SpecialFirmware)
      {
        if (yt == OsMonitorUnitFamily.eFirmwareType.StandardFirmware)
        {
          return -1;
        }

        // Eight digits always fit in an int (at most 99999999), so these parses succeed, e.g.
        // "00001234" against "00001300" compares 1234 with 1300 and gives -1.
        int xv= 0;
        int.TryParse(x, out xv);
        int yv = 0;
        int.TryParse(y, out yv);
        if (xv < yv)
        {
          return -1;
        }

        if (xv == yv)
        {
          return 0;
        }
        return 1;
      }

      if (yt == OsMonitorUnitFamily.eFirmwareType.SpecialFirmware)
      {
        return 1;
      }

      // Standard keys compare as upper-cased text with the current culture, e.g. "ab12345c" equals
      // "AB12345C".
      return x.ToUpper().CompareTo(y.ToUpper());
    }
    #endregion
    #endregion

    }
    #endregion

    /// <summary>
    /// Same pattern checks as FirmwareComparer but without the literal "STANDARD" names, so the
    /// default key is no firmware here.
    /// </summary>
    internal class NameChecker
    {

      #region fields


      #endregion
      #region Property´s


      #endregion
      #region Ctor
      public NameChecker()
      {
      }
      #endregion
      #region Pruefroutine
      public bool IsSonderFirmware(string testData)
      {
        if (string.IsNullOrEmpty(testData))
        {
          return false;
        }

        if (testData.Length < 8)
        {
          return false;
        }
        if (testData.Length > 8)
        {
          testData = testData.Substring(0, 8);
        }

        Regex rxAlpha = new Regex(@"^[0-9]{8}");
        return rxAlpha.IsMatch(testData);
      }


      public bool IsStandardFirmware(string testData)
      {
        if (string.IsNullOrEmpty(testData))
        {
          return false;
        }

        if (testData.Length < 8)
        {
          return false;
        }
        if (testData.Length > 8)
        {
          testData = testData.Substring(0, 8);
        }

        Regex rxAlpha = new Regex(@"(^([A-Za-z]{2})([0-9]{3})([0-9]{2})([A-Za-z]{1}))");
        return rxAlpha.IsMatch(testData);
      }
      #endregion
    }

    /// <summary>
    /// Splits dictionary keys into groups of versions, special and standard kept apart, and answers
    /// which stored key best fits a requested firmware.
    /// </summary>
    internal class FirmwareTestGroupList
    {

      #region fields
      private NameChecker _NameChecker = new NameChecker();
      private Dictionary<string, FirmwareTestGroup> _SpecialGroupList = new Dictionary<string, FirmwareTestGroup>();
      private Dictionary<string, FirmwareTestGroup> _StandardGroupList = new Dictionary<string, FirmwareTestGroup>();


      #endregion
      #region Property´s
      public Dictionary<string, FirmwareTestGroup> SpecialGroupList
      {
        get { return _SpecialGroupList; }
      }

      public Dictionary<string, FirmwareTestGroup> StandardGroupList
      {
        get { return _StandardGroupList; }
      }

      #endregion

      #region Ctor
      public FirmwareTestGroupList()
      {
      }
      #endregion
      #region Pruefroutine
      public void Clear()
      {
        _SpecialGroupList.Clear();
        _StandardGroupList.Clear();
      }

      /// <summary>
      /// Always starts from empty lists, so each call reflects exactly the keys passed in; a null
      /// list leaves both lists empty.
      /// </summary>
      public void Generate(string[] keylist)
      {
        Clear();
        if (keylist == null)
        {
          return;
        }
        // ein Liste nach den Stringkriterien bzw. gleitender Vergleich erstellen.
        for (int i = 0; i < keylist.Length; i++)
        {
          // Keys that are neither special nor standard, such as "STANDARD", fall to the default
          // case and are not grouped.
          if (keylist[i].Length <= 0)
          {
            continue;
          }
          
          FirmwareTestListEntry item = new FirmwareTestListEntry(keylist[i]);
          switch (item.FType)
          {
            case OsMonitorUnitFamily.eFirmwareType.StandardFirmware:
              AddFirmwareToGroupList(item,_StandardGroupList);
              break;

            case OsMonitorUnitFamily.eFirmwareType.SpecialFirmware:
              AddFirmwareToGroupList(item,_SpecialGroupList);
              break;

            default:
              break;
          }
        }

        // Liste sortieren
        foreach (FirmwareTestGroup item in _StandardGroupList.Values)
        {
          // Only the standard sort lists are built here; special groups build their number sort
          // list lazily on first search.
          item.BuildSortList();
        }
        foreach (FirmwareTestGroup item in _SpecialGroupList.Values)
        {
          item.BuildSortList();
        }

 
      }

      /// <summary>
      /// Creates the group on first sight of its name; returns false when the group already holds
      /// that version.
      /// </summary>
      private bool AddFirmwareToGroupList(FirmwareTestListEntry NewEntry, Dictionary<string,FirmwareTestGroup> GroupList )
      {
        // falls die gruppe bekannt ist
        // gruppenname => String 
        FirmwareTestGroup test = null;
        if (GroupList.ContainsKey(NewEntry.GroupName))
        {
          test = GroupList[NewEntry.GroupName];
          // in der Gruppe ist der Eintag noch unbekannt.
          if (!test.Group.ContainsKey(NewEntry.Version))
          {
            test.Add(NewEntry);
            return true;
          }
        }
        // gruppenname nicht bekannt
        else
        {
          test = new FirmwareTestGroup(NewEntry.GroupName, NewEntry.FType);
          test.Add(NewEntry);
          GroupList.Add(test.Name, test);
          return true;
        }
        return false;
      }

      /// <summary>
      /// 
      /// Version z.B 1.00 wird als  Sonderfirmware geführt oder STANDARD
      /// </summary>
      /// <param name="FirmwarefullName"></param>
      /// <returns></returns>
      public string SearchValidEntry(string FirmwarefullName)
      {
        

        // Returns "" for empty or unclassifiable input and for an unknown group, otherwise what
        // the group search returns.
        if (string.IsNullOrEmpty(FirmwarefullName))
        {
          return "";
        }

        FirmwareTestListEntry test = new FirmwareTestListEntry(FirmwarefullName);
        switch (test.FType)
        {
          case  OsMonitorUnitFamily.eFirmwareType.StandardFirmware:

            return SearchStandardValidEntry(test);
            

          case OsMonitorUnitFamily.eFirmwareType.SpecialFirmware:

            return SearchSpecialValidEntry(test);
            

          default:

            return "";
            
        }
      }

      /// <summary>
      /// Special firmware is grouped by its first six digits, so "12345699" searches the group
      /// "123456".
      /// </summary>
      private string SearchSpecialValidEntry(FirmwareTestListEntry TestEntry)
      {
        // wenn gruppe gefunden => search
        if (!_SpecialGroupList.ContainsKey(TestEntry.GroupName))
        {
          return "";
        }

        FirmwareTestGroup test = _SpecialGroupList[TestEntry.GroupName];
        return test.SearchValidEntry(TestEntry);
      }

      private string SearchStandardValidEntry(FirmwareTestListEntry TestEntry)
      {
        // wenn gruppe gefunden => search
        if (!_StandardGroupList.ContainsKey(TestEntry.GroupName))
        {
          return "";
        }

        FirmwareTestGroup test = _StandardGroupList[TestEntry.GroupName];
        return test.SearchValidEntry(TestEntry);
      }

      /// <summary>
      /// Semicolon-separated dump of both group lists, with "-" for an empty list.
      /// </summary>
      public string ToCvs()
      {
        string rt = "";

        rt = "GroupList" + Environment.NewLine;
        rt = rt + "StandardGroupList" + Environment.NewLine;

        if (_StandardGroupList.Count == 0)
        {
          rt = rt + "-" + System.Environment.NewLine;
        }
        else
        {
          foreach (FirmwareTestGroup item in _StandardGroupList.Values)
          {
            rt = rt + item.ToCvs();
          }
        }
        

        rt = rt + "SpecialGroupList" + Environment.NewLine;

        if (_SpecialGroupList.Count == 0)
        {
          rt = rt + "-" + System.Environment.NewLine;
        }
        else
        {
          foreach (FirmwareTestGroup item in _SpecialGroupList.Values)
          {
            rt = rt + item.ToCvs();
          }
        }
        return rt;
      }

      #endregion

    }

    /// <summary>
    /// One firmware prefix with all its versions, keyed by version, and sorted copies of them used
    /// for searching.
    /// </summary>
    internal class FirmwareTestGroup
    {

      #region fields

      private string _Name= "";

      private OsMonitorUnitFamily.eFirmwareType _FType = OsMonitorUnitFamily.eFirmwareType.NoFirmware;
      private Dictionary<string, FirmwareTestListEntry> _Group = new Dictionary<string, FirmwareTestListEntry>();

      private StandardSorter _StandardSorter = new StandardSorter();
      private NumberSorter _NumberSorter= new NumberSorter();

      /// <summary>
      /// Both sorted copies are null until built, and are snapshots of _Group that later Add calls
      /// do not change.
      /// </summary>
      private SortedList<string, FirmwareTestListEntry> _sortlist = null;
      private SortedList<string, FirmwareTestListEntry> _numbersortlist = null;

      public string Name { get { return _Name; } }

      public OsMonitorUnitFamily.eFirmwareType FType
      {
        get { return _FType; }
      }

      public Dictionary<string, FirmwareTestListEntry> Group
      {
        get { return _Group; }
      }

      #endregion
      #region Ctor

      public FirmwareTestGroup(string Name, OsMonitorUnitFamily.eFirmwareType FType)
      {
        _Name = Name;
        _FType = FType;
      }
      #endregion
      #region methode
      public void Clear()
      {
        _Group.Clear();
      }

      /// <summary>
      /// Accepts an entry only for this group and only once per version.
      /// </summary>
      public bool Add(FirmwareTestListEntry NewEntry)
      {
        if (NewEntry == null)
        {
          return false;
        }
        if (!_Name.Equals(NewEntry.GroupName))
        {
          return false;
        }
        if (_Group.ContainsKey(NewEntry.Version))
        {
          return false;
        }

        _Group.Add(NewEntry.Version, NewEntry);
        return true;
      }

      /// <summary>
      /// Searches according to the group's own type, not the type of the requested entry; both
      /// types share the group name rules in FirmwareTestListEntry.
      /// </summary>
      public string SearchValidEntry(FirmwareTestListEntry TestEntry)
      {
        if (TestEntry == null)
        {
          return "";
        }

        if (!_Name.Equals(TestEntry.GroupName))
        {
          return "";
        }
       
        switch(_FType)
        {
          case OsMonitorUnitFamily.eFirmwareType.SpecialFirmware:
            return SearchSpecialFirmware(TestEntry.Version);          

          case OsMonitorUnitFamily.eFirmwareType.StandardFirmware:
            return SearchStandardFirmware(TestEntry.Version);

          default:
            return "";
        }
      }

      /// <summary>
      /// Returns false for an empty group and then leaves any earlier list unchanged.
      /// </summary>
      public bool BuildSortList()
      {
        if (_Group.Count == 0)
        {
          return false;
        }
        if (_sortlist != null)
        {
          _sortlist.Clear();
        }
        _sortlist = new SortedList<string, FirmwareTestListEntry>(_Group, _StandardSorter);
        return true;
      }

      public bool BuildNumberSortList()
      {
        if (_Group.Count == 0)
        {
          // Dictonary empty
          return false;
        }
        if (_numbersortlist != null)
        {
          _numbersortlist.Clear();
        }
        _numbersortlist = new SortedList<string, FirmwareTestListEntry>(_Group, _NumberSorter);
        return true;
      }

      /// <summary>
      /// Walks the versions from highest to lowest and returns the first one not above the request;
      /// e.g. stored "02A" and "03A" give "03A" for "04A" and for "03A", "02A" for "02B", and
      /// "STANDARD" for "01A".
      /// </summary>
      private string SearchStandardFirmware(string Version)
      {
        if (_sortlist == null)
        {
          BuildSortList();
        }

        // If the group had been empty, _sortlist would still be null here; Generate only creates
        // groups holding at least one entry.
        for (int i = (_sortlist.Keys.Count - 1); i > -1; i--)
        {
          int res = _StandardSorter.Compare(Version.ToUpper(), _sortlist.Keys[i]);
          if (res < 0)
          {
            continue;
          }
          if (res == 0)
          {
            return _sortlist.Values[i].FullName;
          }
                   
          return _sortlist.Values[i].FullName;
        }

        return "STANDARD";
      }
      /// <summary>
      /// Same downward walk over the number sort list; e.g. stored "10" and "20" give "10" for
      /// "15"; "" is returned when every stored version is higher.
      /// </summary>
      private string SearchSpecialFirmware(string Version)
      {
        if (_numbersortlist == null)
        {
          BuildNumberSortList();
        }

        // Two-digit versions compared as text follow numeric order, e.g. "09" before "10".
        for (int i = (_numbersortlist.Keys.Count - 1); i > -1; i--)
        {
          int res = _StandardSorter.Compare(Version.ToUpper(), _numbersortlist.Keys[i]);
          if (res < 0)
          {
            continue;
          }
          if (res == 0)
          {
            return _numbersortlist.Values[i].FullName;
          }

          return _numbersortlist.Values[i].FullName;
        }

        // reservisiert, kann aber eigentlich nie vorkommen.
        return "";
      }

      /// <summary>
      /// Lists the sort lists as they were last built; a list never built prints "-".
      /// </summary>
      public string ToCvs()
      {
        string rt = "";
        rt = _Name + ";" + _FType.ToString() + Environment.NewLine;
        rt = rt + "Standard Versions" + Environment.NewLine;

        if (_sortlist == null || _sortlist.Count == 0)
        {
          rt = rt + "-" + System.Environment.NewLine;
        }
        else
        {
          foreach (FirmwareTestListEntry item in _sortlist.Values)
          {
            rt = rt + item.ToCvs();
          }
        }
        rt = rt + "Special Versions" + Environment.NewLine;

        if (_numbersortlist == null || _numbersortlist.Count == 0)
        {
          rt = rt + "-" + System.Environment.NewLine;
        }
        else
        {
          foreach (FirmwareTestListEntry item in _numbersortlist.Values)
          {
            rt = rt + item.ToCvs();
          }
        }
        return rt;
      }

      #endregion

      #region Buildin Sorter

      // initialize a Standart Sortierer Klasse
      internal class StandardSorter : IComparer<string>
      {
        public StandardSorter()
        {
        }

        /// <summary>
        /// String == compares values, so equal strings return 0 at once; null sorts first, then a
        /// case-insensitive culture comparison.
        /// </summary>
        public int Compare(string x, string y)
        {
          if (x == y)
            return (0);

          if (x == null)
            return (-1);

          if (y == null)
            return (1);

          return(string.Compare(x, y,true));
        }
      }  
       
      // Klasse für Zahlenvergleich
      internal class NumberSorter : IComparer<string>
      {
        #region IComparer Members

        /// <summary>
        /// SortedList calls this string overload, so versions are ordered like StandardSorter, as
        /// text ignoring case.
        /// </summary>
        public int Compare(string x, string y)
        {
          if (x == y)
            return (0);

          if (x == null)
            return (-1);

          if (y == null)
            return (1);

          return (string.Compare(x, y, true));
        }

        #endregion
        /// <summary>
        /// Integer overload, not called by the sorted lists in this class.
        /// </summary>
        public int Compare(int x, int y)
        {
          if (x < y)
            return -1;

          else if (x == y)
            return 0;

          else
            return 1;
        }
      }
      #endregion
    }

    // eine Firmware aus der XML
    internal class FirmwareTestListEntry
    {

      #region fields

      private NameChecker _NameChecker = new NameChecker();

      private string _FullName = "";
      private string _GroupName = "";
      private string _Version = "";
      private OsMonitorUnitFamily.eFirmwareType _eFirmwareType = OsMonitorUnitFamily.eFirmwareType.NoFirmware;
      #endregion
      #region Property´s
      public string FullName { get { return _FullName; } }
      public string GroupName { get { return _GroupName; } }
      public string Version { get { return _Version; } }
      public OsMonitorUnitFamily.eFirmwareType FType
      {
        get { return _eFirmwareType; }
      }


      #endregion

      #region Ctor
      /// <summary>
      /// Splits the firmware string by its type; a string of neither type keeps empty group and
      /// version and NoFirmware.
      /// </summary>
      public FirmwareTestListEntry(string FullName)
      {
        _FullName = FullName;
        if( _NameChecker.IsStandardFirmware(_FullName))
        {
          _eFirmwareType = OsMonitorUnitFamily.eFirmwareType.StandardFirmware; 
          // Standard firmware "AB12345C..." gives group "AB123" and version "45C".
          _GroupName = _FullName.Substring(0, 5).ToUpper();
          _Version = _FullName.Substring(5, 3).ToUpper();
        }
        else if( _NameChecker.IsSonderFirmware(_FullName))
        {
          _eFirmwareType = OsMonitorUnitFamily.eFirmwareType.SpecialFirmware;
          // Special firmware "12345678..." gives group "123456" and version "78".
          _GroupName = _FullName.Substring(0, 6).ToUpper();
          _Version = _FullName.Substring(6, 2).ToUpper();
        }
      }
      #endregion
      #region methods
      /// <summary>
      /// One semicolon-separated line: full name, group, version and type.
      /// </summary>
      public string ToCvs()
      {
        string rt = "";
        rt = rt + _FullName + ";" + _GroupName + ";" + _Version + ";" + _eFirmwareType.ToString() + Environment.NewLine;     
        return rt;
      }
      #endregion

    }
    #endregion
  }
}
