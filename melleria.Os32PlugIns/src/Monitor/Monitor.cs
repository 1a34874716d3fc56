/*
 * Keeps DS230 monitor units keyed by uppercased software version and reads and writes them as an
 * XML file nested Os60, Monitoring, Monitor, Family, Unit. Each family class starts with one
 * default unit whose version is STANDARD. The indexer and SetCurrent fall back to that unit for
 * unknown versions, and saving leaves it out. Load checks the Monitor attributes and Family name,
 * then has each unit read its own Unit element. Save rebuilds the whole document in the same
 * XmlDocument and writes it to the path Load recorded, so Load must come first. Update and
 * DataTransfer merge units from another family by reference.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using melleria.Os32PlugIns.Wrapper;

namespace melleria.Os32PlugIns.Monitor
{
  /// <summary>
  /// Family keyed by software version; its Name defaults to DS230_main and must equal the Family
  /// element's Name attribute for Load to succeed.
  /// </summary>
  public class MonitorDS230FamilyBase : IMonitorFamilyBase<MonitorDS230UnitBase>
  {

    #region constant values

    /// <summary>
    /// These three values are checked against the Monitor element's attributes in Load and written
    /// back by GetRootNode, so changing one makes files saved with the old value fail to load.
    /// </summary>
    private const String _FileVersion = @"1.3.0.0";
    private const String _PlugInName = @"Os32MonitorDS230Plugin";
    private const String _Class = @"MonitorDS230Family";
    #endregion

    #region variable declaration zone

    /// <summary>
    /// Compared case-sensitively in GetFamilyName, while the Name property returns it uppercased.
    /// </summary>
    private String _Name = @"DS230_main";
    private FileInfo _FileInfo = null;
    private eMonitorFamilyType _eFamilyType = eMonitorFamilyType.Sonder;
    /// <summary>
    /// Set only by Load when all five expected Monitor attributes are present and valid; a load can
    /// still succeed with it false.
    /// </summary>
    private Boolean _IsAttributReadingComplete = false;
    /// <summary>
    /// Keys are uppercased software versions; Exist and the indexer uppercase their argument to
    /// match.
    /// </summary>
    private Dictionary<String, MonitorDS230UnitBase> _UnitList = new Dictionary<String, MonitorDS230UnitBase>();
    private MonitorDS230UnitBase _Current = null;
    /// <summary>
    /// Shared by Load and Save: Load parses into it, and Save clears it and builds the new content
    /// inside it.
    /// </summary>
    private XmlDocument _xmlDoc = new XmlDocument();

    #endregion


    #region Eigenschaft [Name]

    public String Name
    {
      get { return _Name.ToUpper(); }
    }

    #endregion

    #region Eigenschaft [FileVersion] 

    public String FileVersion
    {
      get { return _FileVersion; }
    }

    #endregion

    #region Eigenschaft [PlugInName]

    public String PlugInName
    {
      get { return _PlugInName; }
    }

    #endregion

    #region Eigenschaft [Class] 

    public String Class
    {
      get { return _Class; }
    }

    #endregion


    #region Eigenschaft [FileInfo]

    public FileInfo FileInfo
    {
      get { return _FileInfo; }
    }

    #endregion

    #region Eigenschaft [FamilyType] 

    public eMonitorFamilyType FamilyType
    {
      get { return _eFamilyType; }
    }

    #endregion

    #region Eigenschaft [IsAttributReadingComplete] 

    public Boolean IsAttributReadingComplete
    {
      get { return _IsAttributReadingComplete; }
    }

    #endregion

    #region Eigenschaft [UnitList] 

    /// <summary>
    /// Returns the live dictionary, so changes made by callers act on this family directly.
    /// </summary>
    public Dictionary<String, MonitorDS230UnitBase> UnitList
    {
      get { return _UnitList; }
    }

    #endregion

    #region Methode [Clear] 

    /// <summary>
    /// Also removes the STANDARD entry, which the indexer and SetCurrent look up for versions not
    /// in the list.
    /// </summary>
    public void Clear()
    {
      _UnitList.Clear();
    }

    #endregion



    #region Methode [Exist] 

    /// <summary>
    /// The argument is uppercased and keys are stored uppercased, so the lookup ignores the
    /// argument's case.
    /// </summary>
    public Boolean Exist(String SoftwareVersion)
    {
      return _UnitList.ContainsKey(SoftwareVersion.ToUpper());
    }

    #endregion

    #region Eigenschaft [Indexer] 

    /// <summary>
    /// Example: with units STANDARD and V2, this["v2"] uppercases to V2 and returns that unit,
    /// while this["X"] is not found and returns the STANDARD unit.
    /// </summary>
    public MonitorDS230UnitBase this[String SoftwareVersion]
    {
      get
      {
        if (!Exist(SoftwareVersion))
          return _UnitList[@"STANDARD"];
        else
          return _UnitList[SoftwareVersion.ToUpper()];
      }

    }

    #endregion

    #region Private Methode [Add] 

    /// <summary>
    /// Stores the entry under the given version uppercased, not under the entry's own version;
    /// returns false without changing anything when the key is taken.
    /// </summary>
    private Boolean Add(String SoftwareVersion, MonitorDS230UnitBase NewEntry)
    {
      if (Exist(SoftwareVersion))
        return false;

      _UnitList.Add(SoftwareVersion.ToUpper(), NewEntry);
      return true;

    }

    /// <summary>
    /// Keys by the entry's own SoftwareVersion; returning false on duplicates lets DataTransfer
    /// count only newly added units.
    /// </summary>
    private Boolean Add(MonitorDS230UnitBase NewEntry)
    {
      if (Exist(NewEntry.SoftwareVersion))
        return false;

      _UnitList.Add(NewEntry.SoftwareVersion.ToUpper(), NewEntry);
      return true;

    }


    #endregion

    #region Eigenschaft [Current] 

    public MonitorDS230UnitBase Current
    {
      get { return _Current; }
    }

    #endregion

    #region Methode [SetCurrent] 

    /// <summary>
    /// Goes through the indexer, so an unknown version selects the STANDARD unit instead of
    /// clearing Current.
    /// </summary>
    public void SetCurrent(String SoftwareVersion)
    {
      _Current = this[SoftwareVersion];
    }

    #endregion


    #region Constructor(s)/Destructor

    public MonitorDS230FamilyBase()
    {
      GeneratedFirstEntry();
    }

    /// <summary>
    /// The given name replaces DS230_main before the first entry exists, and Load then accepts only
    /// files whose Family Name equals it exactly.
    /// </summary>
    public MonitorDS230FamilyBase(String Name)
    {
      _Name = Name;
      GeneratedFirstEntry();
    }

    /// <summary>
    /// A new unit's SoftwareVersion is STANDARD, so this seeds the fallback entry and makes it
    /// Current.
    /// </summary>
    private void GeneratedFirstEntry()
    {
      MonitorDS230UnitBase NewEntry = new MonitorDS230UnitBase(this);

      Add(NewEntry);
      _Current = this[NewEntry.SoftwareVersion];
    }

    #endregion



    #region public Funktionen


    #region Methode [Load] 

    /// <summary>
    /// Returns false for a null or missing file, a wrong FileVersion, PlugIn or Class on the
    /// Monitor element, no Family element, a Family Name other than this family's, or any exception
    /// while parsing. Units already in the list stay, and new ones are added beside them.
    /// </summary>
    public Boolean Load(FileInfo DataFile)
    {
      if (DataFile == null)
        return false;

      // Recorded before the existence check, so even a failed Load leaves Save and Update a path
      // to use.
      _FileInfo = new FileInfo(DataFile.FullName);

      if (!_FileInfo.Exists)
        return false;

      try
      {
        _xmlDoc.Load(_FileInfo.FullName);

        XmlNode Root = _xmlDoc.DocumentElement;

        XmlNode xmlMonitor = GetMonitorNode(Root);

        if (xmlMonitor == null)
          return false;

        // Counts the five expected attributes. XML allows each attribute name once, so i reaches 5
        // only when all five are present, the three fixed ones match, and FileName and Path are
        // non-empty. Example: all five present but Path empty gives 4, the flag stays false, and
        // loading continues.
        Int32 i = 0;
        _IsAttributReadingComplete = false;
        foreach (XmlAttribute item in xmlMonitor.Attributes)
        {
          switch (item.Name)
          {
            // A mismatch in any fixed attribute rejects the whole file before any unit is read.
            case @"FileVersion": if (!_FileVersion.Equals(item.InnerText))
                return false; i++; break;
            case @"PlugIn": if (!_PlugInName.Equals(item.InnerText))
                return false; i++; break;
            case @"Class": if (!_Class.Equals(item.InnerText))
                return false; i++; break;

            case @"FileName": if (item.InnerText.Length > 0) i++; break;

            case @"Path":
              if (item.InnerText.Length > 0)
                i++; break;

          }
        }

        if (i == 5)
          _IsAttributReadingComplete = true;

        XmlNode FamilyRoot = GetFamilyNode(xmlMonitor);

        if (FamilyRoot == null)
          return false;

        if (!GetFamilyName(FamilyRoot))
          return false;

        // Children other than Unit are ignored. A Unit whose LoadXml fails is skipped silently,
        // and a version already in the list keeps its existing unit, so the STANDARD default is
        // never replaced from the file.
        foreach (XmlNode item in FamilyRoot.ChildNodes)
        {
          switch (item.Name)
          {
            case @"Unit":
              {
                MonitorDS230UnitBase NewEntry = new MonitorDS230UnitBase(this);
                if (NewEntry.LoadXml(item))
                {
                  // SoftwareVersion is returned uppercased, so this matches the keys that Add
                  // stores.
                  if (!(_UnitList.ContainsKey(NewEntry.SoftwareVersion)))
                    _UnitList.Add(NewEntry.SoftwareVersion, NewEntry);
                }
              }
              break;
          }
        }

        return true;
      }
      catch (Exception)
      {
        return false;
      }
    }

    #endregion

    #region Methode [Save] 

    /// <summary>
    /// Needs a path recorded by Load and returns false only when there is none; errors while
    /// writing the file propagate as exceptions.
    /// </summary>
    public Boolean Save()
    {


      if (_FileInfo == null)
        return false;


      XmlDeclaration DataInfo = _xmlDoc.CreateXmlDeclaration(@"1.0", @"utf-8", @"yes");
      // The new tree is built from nodes owned by _xmlDoc but not yet attached, so RemoveAll on
      // the next line clears only the old content.
      XmlNode xmlRoot = GetRootNode();

      _xmlDoc.RemoveAll();
      _xmlDoc.AppendChild(xmlRoot);
      // The declaration has to precede the root element, so it is inserted ahead of the root once
      // the root is attached.
      _xmlDoc.InsertBefore(DataInfo, xmlRoot);
      _xmlDoc.Save(_FileInfo.FullName);

      return true;
    }

    #endregion

    #region Methode [Update] 

    /// <summary>
    /// Returns how many units were added plus the counts each existing unit's Update reports.
    /// Example: the source holds STANDARD, V1 and V2, and only V1 exists here with its Update
    /// returning 3. STANDARD is skipped and V2 is added, for a total of 4. Returns 0 without
    /// changes when Source is null or this family has no file from Load.
    /// </summary>
    public Int32 Update(MonitorDS230FamilyBase Source)
    {
      Int32 Back = 0;

      if (Source == null)
        return Back;

      if (_FileInfo == null)
        return Back;


      foreach (MonitorDS230UnitBase UnitItem in Source.UnitList.Values)
      {
        String SoftwareVersion = UnitItem.SoftwareVersion;


        if (!(SoftwareVersion.Equals(@"STANDARD")))
        {
          if (!(_UnitList.ContainsKey(SoftwareVersion)))
          {
            // The source's unit object itself is stored, so both families then share it.
            _UnitList.Add(SoftwareVersion, UnitItem);
            Back++;
          }
          else
            Back = Back + _UnitList[SoftwareVersion].Update(UnitItem);
        }

      }
      return Back;
    }


    #endregion


    #endregion

    #region private Funktionen

    #region Methode [GetMonitorNode] 

    /// <summary>
    /// Looks only at Monitor elements under Monitoring children of the root; if several exist the
    /// last one found is returned, and null when there are none.
    /// </summary>
    private XmlNode GetMonitorNode(XmlNode Root)
    {
      XmlNode xmlMonitor = null;

      foreach (XmlNode item in Root.ChildNodes)
      {

        switch (item.Name)
        {
          case @"Monitoring": foreach (XmlNode item1 in item.ChildNodes)
            {
              switch (item1.Name)
              {
                case @"Monitor": xmlMonitor = item1; break;
              }
            } break;
        }
      }

      return xmlMonitor;
    }

    #endregion

    #region Methode [GetFamilyNode] 

    /// <summary>
    /// Returns the first direct Family child, or null when there is none.
    /// </summary>
    private XmlNode GetFamilyNode(XmlNode Root)
    {
      XmlNode FamilyRoot = null;

      foreach (XmlNode item in Root.ChildNodes)
      {
        switch (item.Name)
        {
          case @"Family":
            {
              return item;
            }
        }
      }

      return FamilyRoot;
    }

    #endregion



    #region Methode [GetFamilyName] 

    /// <summary>
    /// Succeeds only when a Name attribute equals _Name exactly, case included; a family built with
    /// the default constructor therefore needs DS230_main.
    /// </summary>
    private Boolean GetFamilyName(XmlNode XmlRoot)
    {
      if (XmlRoot == null)
        return false;

      foreach (XmlAttribute Attribut in XmlRoot.Attributes)
      {
        switch (Attribut.Name)
        {
          case @"Name":
            {
              if (_Name.Equals(Attribut.InnerText))
                return true;
            }
            break;
        }
      }

      return false;
    }

    #endregion


    #region Methode [GetRootNode] 

    /// <summary>
    /// Builds Os60/Monitoring/Monitor/Family holding every non-STANDARD unit. It reads _FileInfo,
    /// so callers must have made sure it is set, as Save does.
    /// </summary>
    private XmlNode GetRootNode()
    {

      if (_xmlDoc == null)
        return null;

      XmlNode v_RootNode;
      XmlNode v_MonitoringNode;
      XmlNode v_MonitorNode;

      XmlNode xmlFamiliy;


      v_RootNode = _xmlDoc.CreateElement(@"Os60");
      v_MonitoringNode = _xmlDoc.CreateElement(@"Monitoring");
      v_MonitorNode = _xmlDoc.CreateElement(@"Monitor");

      v_MonitorNode.Attributes.Append(ErzeugeXmlAttribute(_xmlDoc, @"FileVersion", _FileVersion));
      v_MonitorNode.Attributes.Append(ErzeugeXmlAttribute(_xmlDoc, @"PlugIn", _PlugInName));
      v_MonitorNode.Attributes.Append(ErzeugeXmlAttribute(_xmlDoc, @"Class", _Class));
      v_MonitorNode.Attributes.Append(ErzeugeXmlAttribute(_xmlDoc, @"FileName", _FileInfo.Name));
      v_MonitorNode.Attributes.Append(ErzeugeXmlAttribute(_xmlDoc, @"Path", _FileInfo.DirectoryName));

      xmlFamiliy = GetFamilyNode();

      // STANDARD is excluded so the default entry the constructor creates is never written to the
      // file.
      foreach (MonitorDS230UnitBase UnitItem in _UnitList.Values)
      {

        if (!(UnitItem.SoftwareVersion.Equals(@"STANDARD")))
        {



          XmlNode xmlEntry = UnitItem.GetXml(_xmlDoc);
          if (xmlEntry != null)
            xmlFamiliy.AppendChild(xmlEntry);
        }
      }

      v_MonitorNode.AppendChild(xmlFamiliy);






      v_MonitoringNode.AppendChild(v_MonitorNode);
      v_RootNode.AppendChild(v_MonitoringNode);




      return v_RootNode;
    }

    #endregion

    #region Methode [GetFamilyNode] 

    /// <summary>
    /// Writes the family name as stored, not uppercased, so the exact comparison in GetFamilyName
    /// matches on reload.
    /// </summary>
    private XmlNode GetFamilyNode()
    {
      XmlNode FamilyNode = _xmlDoc.CreateElement(@"Family");

      FamilyNode.Attributes.Append(ErzeugeXmlAttribute(_xmlDoc, @"Name", _Name));
      FamilyNode.Attributes.Append(ErzeugeXmlAttribute(_xmlDoc, @"FileName", _FileInfo.Name));
      FamilyNode.Attributes.Append(ErzeugeXmlAttribute(_xmlDoc, @"Path", _FileInfo.DirectoryName));

      return FamilyNode;
    }

    #endregion


    #region Methode [ErzeugeXmlAttribute] 

    /// <summary>
    /// The attribute is created by the document passed in; XmlDocument refuses nodes created by
    /// another document, so this must be the owner of the element it is appended to.
    /// </summary>
    private XmlAttribute ErzeugeXmlAttribute(XmlDocument XmlDoc, String Name, String Value)
    {
      XmlAttribute Back = XmlDoc.CreateAttribute(Name);

      Back.InnerText = Value;

      return Back;
    }


    #endregion

    #region Methode [DataTransfer] 

    /// <summary>
    /// Adds source units by reference and returns the count added; versions already here are
    /// skipped without being updated, including the STANDARD one from the constructor.
    /// </summary>
    public Int32 DataTransfer(IMonitorFamilyBase<MonitorDS230UnitBase> Source)
    {
      Int32 Back = 0;

      foreach (MonitorDS230UnitBase UnitItem in Source.UnitList.Values)
      {
        if (Add(UnitItem))
          Back++;
      }

      return Back;
    }

    #endregion

    #endregion


  }

  /// <summary>
  /// Differs from MonitorDS230FamilyBase in Load and Save: it takes its Name from the file instead
  /// of requiring a match, checks only the PlugIn attribute, and writes only FileVersion and PlugIn
  /// on the Monitor element. It also carries a file wrapper that it hands to its units.
  /// </summary>
  public class MonitorDS230Family : IMonitorFamilyBase<MonitorDS230Unit>
  {

    #region variable declaration zone

    /// <summary>
    /// Overwritten by GetFamilyName during Load, even when the load fails later.
    /// </summary>
    private String _Name = @"MonitorDS230Family";
    private String _FileVersion = @"1.3.0.0";
    private String _PlugInName = @"Os32MonitorDS230Plugin";
    private FileInfo _FileInfo = null;
    private eMonitorFamilyType _eFamilyType = eMonitorFamilyType.Sonder;
    private Os32FileWrapper _FileWrapper = null;
    private Dictionary<String, MonitorDS230Unit> _UnitList = new Dictionary<string, MonitorDS230Unit>();
    private MonitorDS230Unit _Current = null;
    private XmlDocument _xmlDoc = new XmlDocument();

    #endregion

    #region Eigenschaft [Name]

    public String Name
    {
      get { return _Name.ToUpper(); }
    }
    #endregion

    #region Eigenschaft [FileVersion]

    public String FileVersion
    {
      get { return _FileVersion; }
    }
    #endregion

    #region Eigenschaft [PlugInName]

    public String PlugInName
    {
      get { return _PlugInName; }
    }


    #endregion

    #region Eigenschaft [FileInfo]

    public FileInfo FileInfo
    {
      get { return _FileInfo; }
    }


    #endregion

    #region Eigenschaft [FamilyType]

    public eMonitorFamilyType FamilyType
    {
      get { return _eFamilyType; }
    }
    #endregion

    #region Eigenschaft [FileWrapper] 

    public Os32FileWrapper FileWrapper
    {
      get { return _FileWrapper; }
    }

    #endregion

    #region Methode [SetFileWrapper] 

    /// <summary>
    /// Hands the wrapper to each unit in the list at the time of the call, so calling it after Load
    /// reaches the loaded units too.
    /// </summary>
    public void SetFileWrapper(ref Os32FileWrapper Source)
    {
      _FileWrapper = Source;
      foreach (MonitorDS230Unit item in _UnitList.Values)
      {
        item.SetFileWrapper(ref Source);
      }
    }


    #endregion

    #region Eigenschaft [ClassTypeName] 

    /// <summary>
    /// Reports the runtime type, so a subclass returns its own name.
    /// </summary>
    public String ClassTypeName
    {
      get { return this.GetType().Name; }
    }

    #endregion



    #region Eigenschaft [UnitList] 

    public Dictionary<String, MonitorDS230Unit> UnitList
    {
      get { return _UnitList; }
    }


    #endregion


    #region Methode [Clear] 

    public void Clear()
    {
      _UnitList.Clear();
    }

    #endregion





    #region Methode [Exist] 

    public Boolean Exist(String SoftwareVersion)
    {
      return _UnitList.ContainsKey(SoftwareVersion.ToUpper());
    }

    #endregion

    #region Eigenschaft [Indexer] 

    /// <summary>
    /// Unknown versions fall back to the STANDARD unit, which must still be in the list.
    /// </summary>
    public MonitorDS230Unit this[String SoftwareVersion]
    {
      get
      {
        if (!Exist(SoftwareVersion))
          return _UnitList[@"STANDARD"];
        else
          return _UnitList[SoftwareVersion.ToUpper()];
      }

    }

    #endregion

    #region Private Methode [Add] 

    private Boolean Add(String SoftwareVersion, MonitorDS230Unit NewEntry)
    {
      if (Exist(SoftwareVersion))
        return false;

      _UnitList.Add(SoftwareVersion.ToUpper(), NewEntry);
      return true;

    }

    private Boolean Add(MonitorDS230Unit NewEntry)
    {
      if (Exist(NewEntry.SoftwareVersion))
        return false;

      _UnitList.Add(NewEntry.SoftwareVersion.ToUpper(), NewEntry);
      return true;

    }


    #endregion


    #region Eigenschaft [Current] 

    public MonitorDS230Unit Current
    {
      get { return _Current; }
    }

    #endregion

    #region Methode [SetCurrent] 

    public void SetCurrent(String SoftwareVersion)
    {
      _Current = this[SoftwareVersion];
    }

    #endregion


    #region Constructor(s)/Destructor

    /// <summary>
    /// Seeds the STANDARD unit and makes it Current, as MonitorDS230FamilyBase does.
    /// </summary>
    public MonitorDS230Family()
    {
      GeneratedFirstEntry();


    }

    private void GeneratedFirstEntry()
    {
      MonitorDS230Unit NewEntry = new MonitorDS230Unit(this);

      Add(NewEntry);
      _Current = this[NewEntry.SoftwareVersion];
    }

    #endregion



    #region public Funktionen

    #region Methode [Load] 

    /// <summary>
    /// Unlike MonitorDS230FamilyBase, this keeps the caller's FileInfo object and accepts any
    /// FileVersion; it rejects files whose PlugIn attribute is absent or different.
    /// </summary>
    public Boolean Load(FileInfo DataFile)
    {
      _FileInfo = DataFile;

      if ((_FileInfo == null) || (!_FileInfo.Exists))
        return false;

      try
      {
        _xmlDoc.Load(_FileInfo.FullName);

        XmlNode Root = _xmlDoc.DocumentElement;

        XmlNode xmlMonitor = GetMonitorNode(Root);

        if (xmlMonitor == null)
          return false;

        // Starts empty so a Monitor element with no PlugIn attribute fails the check below.
        String PlugInName = @"";

        foreach (XmlAttribute item in xmlMonitor.Attributes)
        {
          switch (item.Name)
          {
            case @"PlugIn": PlugInName = item.InnerText; break;
          }
        }

        if (!PlugInName.Equals(@"Os32MonitorDS230Plugin"))
          return false;

        XmlNode FamilyRoot = GetFamilyNode(xmlMonitor);

        if (FamilyRoot == null)
          return false;

        if (!GetFamilyName(FamilyRoot))
          return false;

        foreach (XmlNode item in FamilyRoot.ChildNodes)
        {
          switch (item.Name)
          {
            case @"Unit":
              {
                MonitorDS230Unit NewEntry = new MonitorDS230Unit(this);
                if (NewEntry.LoadXml(item))
                {
                  if (!(_UnitList.ContainsKey(NewEntry.SoftwareVersion)))
                    _UnitList.Add(NewEntry.SoftwareVersion, NewEntry);
                }
              }
              break;
          }
        }

        return true;

      }
      catch (Exception)
      {
        return false;
      }

    }

    #endregion

    #region Methode [Save] 

    public Boolean Save()
    {


      if (_FileInfo == null)
        return false;


      XmlDeclaration DataInfo = _xmlDoc.CreateXmlDeclaration(@"1.0", @"utf-8", @"yes");
      XmlNode xmlRoot = GetRootNode();

      _xmlDoc.RemoveAll();
      _xmlDoc.AppendChild(xmlRoot);
      _xmlDoc.InsertBefore(DataInfo, xmlRoot);
      _xmlDoc.Save(_FileInfo.FullName);

      return true;
    }


    #endregion


    #endregion


    #region private Funktionen

    #region Methode [GetMonitorNode] 

    private XmlNode GetMonitorNode(XmlNode Root)
    {
      XmlNode xmlMonitor = null;

      foreach (XmlNode item in Root.ChildNodes)
      {
        switch (item.Name)
        {
          case @"Monitoring": foreach (XmlNode item1 in item.ChildNodes)
            {
              switch (item1.Name)
              {
                case @"Monitor": xmlMonitor = item1; break;

              }
            } break;
        }
      }

      return xmlMonitor;
    }

    #endregion

    #region Methode [GetFamilyNode] 

    private XmlNode GetFamilyNode(XmlNode Root)
    {
      XmlNode FamilyRoot = null;

      foreach (XmlNode item in Root.ChildNodes)
      {
        switch (item.Name)
        {
          case @"Family":
            {
              return item;

            }
        }
      }

      return FamilyRoot;
    }

    #endregion


    #region Methode [GetFamilyName] 

    /// <summary>
    /// Clears _Name first, so a Family with no Name attribute leaves the name empty and fails.
    /// Otherwise the file's name, in its original case, becomes this family's name.
    /// </summary>
    private Boolean GetFamilyName(XmlNode XmlRoot)
    {
      if (XmlRoot == null)
        return false;

      _Name = @"";

      foreach (XmlAttribute Attribut in XmlRoot.Attributes)
      {
        switch (Attribut.Name)
        {
          case @"Name":
            {
              _Name = Attribut.InnerText;
            }
            break;
        }
      }

      if (_Name.Length > 0)
        return true;

      return false;

    }

    #endregion


    #region Methode [GetRootNode] 

    /// <summary>
    /// Unlike the base family, the Monitor element gets only FileVersion and PlugIn; the STANDARD
    /// unit is still left out.
    /// </summary>
    private XmlNode GetRootNode()
    {

      if (_xmlDoc == null)
        return null;

      XmlNode v_RootNode;
      XmlNode v_MonitoringNode;
      XmlNode v_MonitorNode;

      XmlNode xmlFamiliy;

      v_RootNode = _xmlDoc.CreateElement(@"Os60");
      v_MonitoringNode = _xmlDoc.CreateElement(@"Monitoring");
      v_MonitorNode = _xmlDoc.CreateElement(@"Monitor");

      v_MonitorNode.Attributes.Append(ErzeugeXmlAttribute(_xmlDoc, @"FileVersion", _FileVersion));
      v_MonitorNode.Attributes.Append(ErzeugeXmlAttribute(_xmlDoc, @"PlugIn", @"Os32MonitorDS230Plugin"));



      xmlFamiliy = GetFamilyNode();

      foreach (MonitorDS230Unit UnitItem in _UnitList.Values)
      {

        if (!(UnitItem.SoftwareVersion.Equals(@"STANDARD")))
        {


          XmlNode xmlEntry = UnitItem.GetXml(_xmlDoc);
          if (xmlEntry != null)
            xmlFamiliy.AppendChild(xmlEntry);
        }
      }

      v_MonitorNode.AppendChild(xmlFamiliy);

      v_MonitoringNode.AppendChild(v_MonitorNode);
      v_RootNode.AppendChild(v_MonitoringNode);




      return v_RootNode;
    }

    #endregion

    #region Methode [GetFamilyNode] 

    private XmlNode GetFamilyNode()
    {
      XmlNode FamilyNode = _xmlDoc.CreateElement(@"Family");

      FamilyNode.Attributes.Append(ErzeugeXmlAttribute(_xmlDoc, @"Name", _Name));
      FamilyNode.Attributes.Append(ErzeugeXmlAttribute(_xmlDoc, @"FileName", _FileInfo.Name));
      FamilyNode.Attributes.Append(ErzeugeXmlAttribute(_xmlDoc, @"Path", _FileInfo.DirectoryName));

      return FamilyNode;
    }

    #endregion


    #region Methode [ErzeugeXmlAttribute] 

    private XmlAttribute ErzeugeXmlAttribute(XmlDocument XmlDoc, String Name, String Value)
    {
      XmlAttribute Back = XmlDoc.CreateAttribute(Name);

      Back.InnerText = Value;

      return Back;
    }


    #endregion



    #region Methode [DataTransfer] 

    /// <summary>
    /// Same merge rule as the base family: it adds units by reference, skips versions already
    /// present, and returns the count added.
    /// </summary>
    public Int32 DataTransfer(IMonitorFamilyBase<MonitorDS230Unit> Source)
    {
      Int32 Back = 0;

      foreach (MonitorDS230Unit UnitItem in Source.UnitList.Values)
      {
        if (Add(UnitItem))
          Back++;
      }

      return Back;
    }

    #endregion


    #endregion
  }

  /// <summary>
  /// Holds one unit's identity attributes and its variable lists; both family classes build it from
  /// a Unit element on Load and write it back through GetXml on Save.
  /// </summary>
  public class MonitorDS230UnitBase : MonitorUnitBase
  {

    #region variable declaration zone

    private String _Name = @"DS230_main";
    private String _FamilyName = @"DS230";

    /// <summary>
    /// These defaults make a new unit the STANDARD entry of its family, with a StandardVersion
    /// exactly five characters long, the minimum Equals accepts.
    /// </summary>
    private String _StandardVersion = @"DS230";
    private String _SoftwareVersion = @"STANDARD";

    private VariablenListBase _VariablenList = new VariablenListBase();

    /// <summary>
    /// Set once from the constructor; typed as Object so either family class can be passed.
    /// </summary>
    private Object _Parent = null;
    /// <summary>
    /// Chooses how LoadXml stores Name and how CheckAttributes validates it; defaults to Sonder.
    /// </summary>
    private eMonitorFamilyType _eParentFamilyType = eMonitorFamilyType.Sonder;

    #endregion


    #region Eigenschaft [Name]

    public String Name
    {
      get { return _Name.ToUpper(); }
    }

    #endregion

    #region Eigenschaft [FamilyName]

    public String FamilyName
    {
      get { return _FamilyName.ToUpper(); }
    }

    #endregion


    #region Eigenschaft [StandardVersion] 

    public String StandardVersion
    {
      get { return _StandardVersion; }
    }

    #endregion

    #region Eigenschaft [SoftwareVersion] 

    public String SoftwareVersion
    {
      // Returned uppercased; both family classes use this value as the dictionary key.
      get { return _SoftwareVersion.ToUpper(); }
    }

    #endregion


    #region Eigenschaft [Variablen] 

    /// <summary>
    /// Returns whichever entry the list marks as current, not a fixed one.
    /// </summary>
    public VariablenBase Variablen
    {
      get { return _VariablenList.Current; }
    }

    #endregion

    #region Eigenschaft [VariablenList] 

    public VariablenListBase VariablenList
    {
      get { return _VariablenList; }
    }

    #endregion


    #region Eigenschaft [Parent] 

    public Object Parent
    {
      get { return _Parent; }
    }

    #endregion

    #region Eigenschaft [eParentFamilyType] 

    public eMonitorFamilyType eParentFamilyType
    {
      get { return _eParentFamilyType; }
      set { _eParentFamilyType = value; }
    }

    #endregion



    #region Constructor(s)/Destructor

    public MonitorDS230UnitBase()
    {
      Init(@"MonitorDS230UnitBase", 30, null);
    }

    public MonitorDS230UnitBase(Object Parent)
    {
      Init(@"MonitorDS230UnitBase", 30, Parent);
    }

    public MonitorDS230UnitBase(String Name, Object Parent)
    {

      Init(Name, 30, Parent);

    }

    /// <summary>
    /// Stores Parent and the name; the other fields keep their defaults.
    /// </summary>
    private void Init(String Name, Int32 NumberOf, Object Parent)
    {

      _Parent = Parent;
      _Name = Name;
    }
    #endregion



    #region public Funktionen

    #region Methode [Clone]

    /// <summary>
    /// MemberwiseClone copies fields shallowly, so the clone shares the same VariablenList object
    /// and Parent with the original.
    /// </summary>
    public Object Clone()
    {
      return this.MemberwiseClone();
    }
    #endregion


    #region Methode [Update] 

    /// <summary>
    /// Merges only the variable lists and returns the count VariablenListBase.Update reports,
    /// leaving identity attributes unchanged; returns 0 for null.
    /// </summary>
    public Int32 Update(MonitorDS230UnitBase Source)
    {

      if (Source == null)
        return 0;

      Int32 Back = _VariablenList.Update(Source.VariablenList);


      return Back;

    }

    #endregion

    #region Methode [LoadXml]

    public Boolean LoadXml(XmlNode XmlRoot)
    {

      if (XmlRoot == null)
        return false;

      // All four identity fields are cleared first, so any attribute missing from the element
      // leaves its field empty and CheckAttributes rejects the unit.
      _SoftwareVersion = @"";
      _StandardVersion = @"";
      _FamilyName = @"";
      _Name = @"";

      foreach (XmlAttribute Attribut in XmlRoot.Attributes)
      {


        switch (Attribut.Name)
        {
          case @"Name":
            {
              // Single families keep Name as written; other types store it uppercased, which the
              // Standard check in CheckAttributes relies on.
              if (_eParentFamilyType == eMonitorFamilyType.Single)
              {
                _Name = Attribut.InnerText;
                break;
              }

              _Name = Attribut.InnerText.ToUpper();


            }
            break;
          case @"FamilyName": _FamilyName = Attribut.InnerText; break;
          case @"StandardVersion": _StandardVersion = Attribut.InnerText; break;
          case @"SoftwareVersion": _SoftwareVersion = Attribut.InnerText; break;
        }

      }

      if (!CheckAttributes())
        return false;


      // A VariablenList child that fails to load rejects the unit, though the attributes read
      // above have already replaced this object's fields.
      foreach (XmlNode item in XmlRoot.ChildNodes)
      {
        switch (item.Name)
        {
          case @"VariablenList": if (!_VariablenList.LoadXml(item)) return false; break;
        }
      }



      return true;
    }

    #endregion


    #endregion

    #region private Funktionen

    #region Methode [CheckAttributes]

    /// <summary>
    /// Requires all four identity fields to be non-empty. Single then accepts. Standard needs the
    /// uppercased Name to equal the uppercased SoftwareVersion; for example, Name read as V1.2 with
    /// SoftwareVersion v1.2 passes. Any other type accepts.
    /// </summary>
    private Boolean CheckAttributes()
    {
      if (String.IsNullOrEmpty(_Name))
        return false;

      if (String.IsNullOrEmpty(_FamilyName))
        return false;


      if (String.IsNullOrEmpty(_StandardVersion))
        return false;


      if (String.IsNullOrEmpty(_SoftwareVersion))
        return false;






      if (_eParentFamilyType == eMonitorFamilyType.Single)
        return true;

      if (_eParentFamilyType == eMonitorFamilyType.Standard)
      {
        if (!_Name.Equals(_SoftwareVersion.ToUpper()))
          return false;
      }



      return true;



    }


    #endregion

    #region Methode [GetXml]

    /// <summary>
    /// Writes the raw field values, so a SoftwareVersion read as v1.2 stays lowercase in the file
    /// even though the SoftwareVersion property uppercases it.
    /// </summary>
    public XmlNode GetXml(XmlDocument XmlDoc)
    {
      XmlNode xmlEntry = XmlDoc.CreateElement(@"Unit");



      xmlEntry.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, @"StandardVersion", _StandardVersion));
      xmlEntry.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, @"SoftwareVersion", _SoftwareVersion));
      xmlEntry.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, @"FamilyName", _FamilyName));
      xmlEntry.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, @"Name", _Name));

      XmlNode xmlVariablenList = _VariablenList.GetXml(XmlDoc);

      if (xmlVariablenList != null)
        xmlEntry.AppendChild(xmlVariablenList);

      return xmlEntry;
    }

    #endregion

    #region Methode [ErzeugeXmlAttribute] 

    private XmlAttribute ErzeugeXmlAttribute(XmlDocument XmlDoc, String Name, String Value)
    {
      XmlAttribute Back = XmlDoc.CreateAttribute(Name);

      Back.InnerText = Value;

      return Back;
    }
    #endregion



    #endregion

    #region Interface IEquatable<IMonitorUnitBase>


    #region interface Method [Equals]

    /// <summary>
    /// Two units are equal when the first five characters of their StandardVersion match and their
    /// software versions match; a StandardVersion shorter than five on either side gives false.
    /// Example: DS230A and DS230B share the prefix DS230, so the result rests on SoftwareVersion.
    /// </summary>
    public Boolean Equals(MonitorUnitBase other)
    {

      if (other == null)
        return false;

      if (String.IsNullOrEmpty(_StandardVersion))
        return false;

      if (_StandardVersion.Length < 5)
        return false;

      if (String.IsNullOrEmpty(other.StandardVersion))
        return false;

      if (other.StandardVersion.Length < 5)
        return false;


      String This = _StandardVersion.Substring(0, 5);
      String Other = other.StandardVersion.Substring(0, 5);

      if (!This.Equals(Other))
        return false;

      return _SoftwareVersion.Equals(other.SoftwareVersion);

    }
    #endregion 

    #endregion

  }



}
