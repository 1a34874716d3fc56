/*
 * Holds one monitor family read from an XML file: its name, file data and a dictionary of units
 * keyed by upper-cased software version. Load walks root > Monitoring > Monitor > Family, reads
 * the Monitor attributes FileVersion, PlugIn and Class, requires a non-empty Family Name, and
 * builds one unit per Unit child, with the unit type chosen by Class. Save rebuilds that same tree
 * from the fields and units into the shared XmlDocument and writes it to the FileInfo path, so
 * Load, a copy constructor or ChangePath must set that path first. Update merges units from
 * another family into this one.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;

namespace melleria.Os32PlugIns.Monitor
{
  //alle Software-Versionen eines MonitorFamilies
  public class MonitorFamilyBase : ICloneable
  {
    /// <summary>
    /// Default name; GetFamilyName replaces it during Load, and SetToStandard restores it.
    /// </summary>
    private string _Name = "STANDARD";
    private string _FileName = "";
    private string _Path = "";
    private string _FileVersion = "";
    private System.Version _Version = new System.Version("0.0.0.0");
    private string _PlugIn = "";
    private string _Class = "";
    private FileInfo _FileInfo = null;
    private MonitorFamilyListBase _Parent = null;
    /// <summary>
    /// Load, the copying constructor and Update use SoftwareVersion.ToUpper() as the key; the first
    /// unit for a key is kept and later ones are skipped.
    /// </summary>
    private Dictionary<string,MonitorUnitBase> _UnitList = new Dictionary<string,MonitorUnitBase>();
    /// <summary>
    /// Kept between Load and Save; Save empties it with RemoveAll and rebuilds the whole tree in
    /// it.
    /// </summary>
    private XmlDocument _xmlDoc = new XmlDocument();
    public string Name { get { return _Name; } }
    public string FileName { get { return _FileName; } }
    public string Path { get { return _Path; } }
    public string FileVersion { get { return _FileVersion; } }
    public System.Version Version { get { return _Version; } }
    public string PlugIn { get { return _PlugIn; } }
    public string Class { get { return _Class; } }
    public FileInfo FileInfo { get { return _FileInfo; } }
    public Dictionary<string,MonitorUnitBase> UnitList { get { return _UnitList; } }
    public MonitorFamilyListBase Parent
    {
      get { return _Parent; }
      set { _Parent = value; } 
    }
    public void Clear()
    {
      _UnitList.Clear();
    }
    /// <summary>
    /// Case-sensitive lookup; because keys are stored upper-cased, callers must pass the version in
    /// upper case (Update does).
    /// </summary>
    public bool Exist(string SoftwareVersion)
    {
      return _UnitList.ContainsKey(SoftwareVersion);
    }
    /// <summary>
    /// Returns null for an unknown version instead of throwing.
    /// </summary>
    public MonitorUnitBase this[string SoftwareVersion]
    {
      get 
      {
        if (_UnitList.ContainsKey(SoftwareVersion) == false) return null;
        return _UnitList[SoftwareVersion]; 
      }
    }
    public MonitorFamilyBase() { }
    /// <summary>
    /// Used by the family list: only the parent and file version are set, so the name stays
    /// "STANDARD" until Load.
    /// </summary>
    public MonitorFamilyBase(string FileVersion, MonitorFamilyListBase Parent) 
    {
      _Parent = Parent;
      _FileVersion = FileVersion;
    }
    /// <summary>
    /// Copies the name, file name, path and file version but not PlugIn, Class, Version or units;
    /// Source.FileInfo must not be null, because its FullName is read.
    /// </summary>
    public MonitorFamilyBase(MonitorFamilyBase Source)
    {
      _Parent = Source.Parent;
      _Name = Source.Name;
      _FileName = Source.FileName;
      _Path = Source.Path;
      _FileVersion = Source.FileVersion;
      _FileInfo = new FileInfo(Source.FileInfo.FullName);
    }
    /// <summary>
    /// A null Source gives an empty family that only knows its parent. Units are rebuilt with
    /// MonitorUnitBase(this, unit), so the copies are tied to this family; of two units with the
    /// same upper-cased version only the first is taken.
    /// </summary>
    public MonitorFamilyBase(MonitorFamilyListBase Parent, MonitorFamilyBase Source)
    {
      _Parent = Parent;
      if (Source == null) return;
      _Name = Source.Name;
      _FileName = Source.FileName;
      _Path = Source.Path;
      _FileVersion = Source.FileVersion;
      _FileInfo = new FileInfo(Source.FileInfo.FullName);
      foreach (MonitorUnitBase unit in Source.UnitList.Values)
      {
        if (_UnitList.ContainsKey(unit.SoftwareVersion.ToUpper()) == false)
        {
          MonitorUnitBase newunit = new MonitorUnitBase(this, unit);
          _UnitList.Add(newunit.SoftwareVersion.ToUpper(), newunit);
        }
      }
    }
    /// <summary>
    /// Returns false on a null or missing file, when no Monitoring/Monitor node exists, when
    /// FileVersion is missing or empty, when no Family child exists or its Name is empty, and on
    /// any exception. Units already in the list are kept. On a false return _FileInfo, _PlugIn,
    /// _Class or _FileVersion may already be changed.
    /// </summary>
    public bool Load(FileInfo DataFile)
    {
      if (DataFile == null) return false;
      // A new FileInfo for the same path, so Exists is read for this object and the caller's
      // instance is not shared.
      _FileInfo = new FileInfo(DataFile.FullName);
      if (_FileInfo.Exists == false) return false;
      try
      {
        _xmlDoc.Load(_FileInfo.FullName);
        XmlNode root = _xmlDoc.DocumentElement;
        if (root == null) return false;
        XmlNode monitornode = GetMonitorNode(root);
        if (monitornode == null) return false;
        // The attributes are read again in CheckMonitorNode; only there is an empty FileVersion
        // treated as an error.
        foreach (XmlAttribute attrib in monitornode.Attributes)
        {
          switch (attrib.Name)
          {
            case "FileVersion":
              _FileVersion = attrib.InnerText;
              ParseNewVersion(_FileVersion);
              break;
            case "PlugIn":
              _PlugIn = attrib.InnerText;
              break;
            case "Class":
              _Class = attrib.InnerText;
              break;
          }
        }
        // Null here means FileVersion was missing or empty, or no Family child exists.
        XmlNode monitornodeX = CheckMonitorNode(monitornode);
        if (monitornodeX == null) return false;
        if (GetFamilyName(monitornodeX) == false) return false;
        foreach (XmlNode entry in monitornodeX.ChildNodes)
        {
          switch (entry.Name)
          {
            case "Unit":
              // The Class attribute picks the unit type: the two DS230 classes get their class
              // name and this family and are marked Sonder; any other value builds a plain
              // MonitorUnitBase marked Single.
              switch (_Class)
              {
                case "MonitorDS230ErrorUnit":
                  MonitorDS230ErrorUnitBase unitds230err = new MonitorDS230ErrorUnitBase("MonitorDS230ErrorUnit",this);
                  unitds230err.eParentFamilyType = eMonitorFamilyType.Sonder;
                  if (unitds230err.LoadXml(entry) == true)
                  {
                    if (_UnitList.ContainsKey(unitds230err.SoftwareVersion.ToUpper()) == false)
                      _UnitList.Add(unitds230err.SoftwareVersion.ToUpper(), unitds230err);
                  }
                  break;
                case "MonitorDS230Unit":
                  MonitorDS230UnitBase unitds230 = new MonitorDS230UnitBase("MonitorDS230Unit",this);
                  unitds230.eParentFamilyType = eMonitorFamilyType.Sonder;
                  if (unitds230.LoadXml(entry) == true)
                  {
                    if (_UnitList.ContainsKey(unitds230.SoftwareVersion.ToUpper()) == false)
                      _UnitList.Add(unitds230.SoftwareVersion.ToUpper(), unitds230);
                  }
                  break;
                default:
                  MonitorUnitBase unit = new MonitorUnitBase();
                  unit.eParentFamilyType = eMonitorFamilyType.Single;
                  if (unit.LoadXml(entry) == true)
                  {
                    if (_UnitList.ContainsKey(unit.SoftwareVersion.ToUpper()) == false)
                      _UnitList.Add(unit.SoftwareVersion.ToUpper(), unit);
                  }
                  break;
              }
              break;
          }
        }
        // File name and directory are taken over only after a successful load.
        _FileName = _FileInfo.Name;
        _Path = _FileInfo.DirectoryName;
        return true;
      }
      catch { return false; }
    }
    /// <summary>
    /// A null or empty path returns false without touching the file system.
    /// </summary>
    public bool Load(string FullFilePath)
    {
      if (string.IsNullOrEmpty(FullFilePath) == true) return false;
      FileInfo fi = new FileInfo(FullFilePath);
      return (this.Load(fi));
    }
    private void ParseNewVersion(string NewVersion)
    {
      VersionBaseComparator ver = new VersionBaseComparator();
      if(ver.IsVersion(NewVersion) == true) _Version = new System.Version(NewVersion);
    }
    /// <summary>
    /// Writes a utf-8 declaration, then Os60 &gt; Monitoring &gt; Monitor &gt; Family with all
    /// units; PlugIn and Class are written only when non-empty. Returns false when no file is set
    /// or on any exception.
    /// </summary>
    public bool Save()
    {
      if (_FileInfo == null) return false;
      try
      {
        XmlDeclaration xmldec = _xmlDoc.CreateXmlDeclaration("1.0", "utf-8", "yes");
        XmlNode root = _xmlDoc.CreateElement("Os60");
        XmlNode monitoring = _xmlDoc.CreateElement("Monitoring");
        XmlNode monitor = _xmlDoc.CreateElement("Monitor");
        monitor.Attributes.Append(this.ErzeugeXmlAttribute(this._xmlDoc, "FileVersion", _FileVersion));
        if(string.IsNullOrEmpty(_PlugIn) == false)
        monitor.Attributes.Append(this.ErzeugeXmlAttribute(this._xmlDoc, "PlugIn", _PlugIn));
        if (string.IsNullOrEmpty(_Class) == false)
          monitor.Attributes.Append(this.ErzeugeXmlAttribute(this._xmlDoc, "Class", _Class));
        XmlNode monitoringfamily = _xmlDoc.CreateElement("Family");
        monitoringfamily.Attributes.Append(this.ErzeugeXmlAttribute(this._xmlDoc, "Name", _Name));
        // FileName and Path come from _FileInfo, not from the _FileName and _Path fields, so they
        // match the file actually written.
        monitoringfamily.Attributes.Append(this.ErzeugeXmlAttribute(this._xmlDoc, "FileName", this._FileInfo.Name));
        monitoringfamily.Attributes.Append(this.ErzeugeXmlAttribute(this._xmlDoc, "Path", this._FileInfo.DirectoryName));
        foreach (MonitorUnitBase unit in this._UnitList.Values)
        {
          // Branches on the runtime class name and casts, so each DS230 unit writes itself through
          // GetXml of its own type.
          switch (unit.GetType().Name)
          {
            case "MonitorDS230ErrorUnitBase":
              MonitorDS230ErrorUnitBase unitds230error = (MonitorDS230ErrorUnitBase)unit;
              monitoringfamily.AppendChild(unitds230error.GetXml(this._xmlDoc));
              break;
            case "MonitorDS230UnitBase":
              MonitorDS230UnitBase unitds230 = (MonitorDS230UnitBase)unit;
              monitoringfamily.AppendChild(unitds230.GetXml(this._xmlDoc));
              break;
            default:
              monitoringfamily.AppendChild(unit.GetXml(this._xmlDoc));
              break;
          }
        }
        monitor.AppendChild(monitoringfamily);
        monitoring.AppendChild(monitor);
        root.AppendChild(monitoring);
        // Removes the loaded content; nodes created above still belong to this document, so they
        // can be appended afterwards.
        this._xmlDoc.RemoveAll();
        this._xmlDoc.AppendChild(root);
        // The declaration goes in front of the root so it is the first node in the file.
        this._xmlDoc.InsertBefore(xmldec, root);
        this._xmlDoc.Save(this._FileInfo.FullName);
        return true;
      }
      catch { return false; }
    }
    /// <summary>
    /// Scans every Monitoring child of the root and returns the last Monitor node found, or null
    /// when there is none.
    /// </summary>
    private XmlNode GetMonitorNode(XmlNode Root)
    {
      XmlNode monitorNode = null;
      foreach (XmlNode node in Root.ChildNodes)
      {
        switch (node.Name)
        {
          case "Monitoring":
            foreach (XmlNode def in node.ChildNodes)
            {
              switch (def.Name)
              {
                case "Monitor":
                  monitorNode = def;
                  break;
              }
            }
            break;
        }
      }
      return monitorNode;
    }
    /// <summary>
    /// Takes over FileVersion without parsing _Version again, and returns the first Family child;
    /// returns null if FileVersion is empty or missing.
    /// </summary>
    private XmlNode CheckMonitorNode(XmlNode Root)
    {
      XmlNode monitorNode = null;
      string version = "";
      foreach (XmlAttribute attrib in Root.Attributes)
      {
        switch (attrib.Name)
        {
          case "FileVersion":
            version = attrib.InnerText;
            break;
          case "PlugIn":
            _PlugIn = attrib.InnerText;
            break;
          case "Class":
            _Class = attrib.InnerText;
            break;
        }
      }
      if (string.IsNullOrEmpty(version) == true) return monitorNode;
      _FileVersion = version;
      foreach (XmlNode node in Root.ChildNodes)
      {
        switch (node.Name)
        {
          case "Family": return node;
        }
      }
      return monitorNode;
    }
    private bool GetFamilyName(XmlNode XmlRoot)
    {
      if (XmlRoot == null) return false;
      // Cleared first, so a Family without a Name leaves _Name empty, not "STANDARD".
      _Name = "";
      foreach (XmlAttribute attrib in XmlRoot.Attributes)
      {
        switch (attrib.Name)
        {
          case "Name":
            _Name = attrib.InnerText;
            break;
        }
      }
      if (_Name.Length > 0) return true;
      return false;
    }
    private XmlAttribute ErzeugeXmlAttribute(XmlDocument XmlDoc, string Name, string Value)
    {
      XmlAttribute xmlattrib = XmlDoc.CreateAttribute(Name);
      xmlattrib.InnerText = Value;
      return xmlattrib;
    }
    /// <summary>
    /// Shallow copy: the clone shares the unit dictionary, the XmlDocument and the FileInfo with
    /// this object.
    /// </summary>
    public object Clone()
    {
      return (this.MemberwiseClone());
    }
    /// <summary>
    /// Skips units named "STANDARD"; versions not present yet are added as copies tied to this
    /// family, present ones are updated in place. Returns -1 for a null Source, otherwise 1.
    /// </summary>
    public int Update(MonitorFamilyBase Source)
    {
      if (Source == null) return -1;
      foreach (MonitorUnitBase newunit in Source.UnitList.Values)
      {
        if (newunit.Name.Equals("STANDARD") == false)
        {
          string key = newunit.SoftwareVersion.ToUpper();
          if (this.Exist(key) == false)
          {
            MonitorUnitBase unit = new MonitorUnitBase(this, newunit);
            _UnitList.Add(key, unit);
          }
          else this._UnitList[key].Update(newunit);
        }
      }
      return 1;
    }
    /// <summary>
    /// Same merge as Update(Source), but Full is passed on to the Update of units already present.
    /// </summary>
    public int Update(MonitorFamilyBase Source, bool Full)
    {
      if (Source == null) return -1;
      foreach (MonitorUnitBase newunit in Source.UnitList.Values)
      {
        if (newunit.Name.Equals("STANDARD") == false)
        {
          string key = newunit.SoftwareVersion.ToUpper();
          if (this.Exist(key) == false)
          {
            MonitorUnitBase unit = new MonitorUnitBase(this, newunit);
            _UnitList.Add(key, unit);
          }
          else this._UnitList[key].Update(newunit,Full);
        }
      }
      return 1;
    }
    /// <summary>
    /// Keeps the smaller code: (1, -1) gives -1, (-1, 1) gives -1.
    /// </summary>
    private int SetReturnCode(int oldcode, int newcode)
    {
      if (oldcode > newcode) oldcode = newcode;
      return oldcode;
    }
    /// <summary>
    /// _Path is always set; FileInfo is rebuilt only if both path and file name are non-empty, e.g.
    /// "C:\Data" and "a.xml" give "C:\Data\a.xml". A trailing backslash in NewPath gives a double
    /// separator.
    /// </summary>
    public void ChangePath(string NewPath)
    {
      _Path = NewPath;
      if((string.IsNullOrEmpty(_Path) == true) || (string.IsNullOrEmpty(_FileName) == true)) return;
      _FileInfo = new FileInfo(_Path + @"\" + _FileName);
    }
    /// <summary>
    /// Keeps the name of the file's current folder and moves it under NewPath: X\Fam\a.xml with
    /// NewPath Y gives Y\Fam\a.xml. Nothing changes if the file does not exist or path or file name
    /// is empty.
    /// </summary>
    public void ChangeRootPath(string NewPath)
    {
      if (_FileInfo == null) return;
      if (_FileInfo.Exists == false) return;
      DirectoryInfo di = _FileInfo.Directory;
      string DirName = di.Name;
      if ((string.IsNullOrEmpty(_Path) == true) || (string.IsNullOrEmpty(_FileName) == true)) return;
      _Path = NewPath + @"\" + DirName;
      _FileInfo = new FileInfo(_Path + @"\" + _FileName);
    }
    /// <summary>
    /// Only name and file name change; units, path and FileInfo stay as they are.
    /// </summary>
    public void SetToStandard()
    {
      _Name = "STANDARD";
      _FileName = "Os60MonitorFile_Standard_main.xml";
    }
    public override string ToString()
    {
      return (base.ToString());
    }
  }
}
