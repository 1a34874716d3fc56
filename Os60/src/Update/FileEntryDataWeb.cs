/*
 * Describes one file in a web update list: its name, its release timestamp and the local directory
 * it downloads to, read from and written to a "File" XML element. SetUrlAndDir must run before
 * CheckConnection or Download can do anything. It builds the WebLoaderFile and wires that loader's
 * progress, end and error events to a WebDownloadEvents object that callers subscribe to.
 * CompareTo checks the entry against a local FileEntryData and keeps the result in AgeState and
 * Other. Updater, in the same file, copies its source URI, an existing target config file and a
 * working directory (creating the directory if missing), then builds an UpdateDataWeb from them.
 */
using System;
using System.IO;
using System.Xml;




namespace melleria.Update
{
  public class FileEntryDataWeb
  {

    //########################################################

    #region Parameter

    private string _FileName = "";

    /// <summary>
    /// Holds the local directory. The DownloadDir setter overwrites it, and FullPath joins it with
    /// the file name.
    /// </summary>
    private string _Path = "";

    private FileListDataWeb _Parent;

    private object _Tag;

    private TimeStamp _DateOfRelease;

    private DirectoryInfo _DownloadDir;

    private XmlHelper _XmlHelper = new XmlHelper();

    private Uri _RootUrl;

    private bool _IsOnTheInternet;

    /// <summary>
    /// Stays null until SetUrlAndDir runs; CheckConnection and Download return false while it is
    /// null.
    /// </summary>
    private WebLoaderFile _WebFileDownload;

    private WebDownloadEvents _DownloadEvents;


    //-----------------

    private bool _IsSelected;

    private bool _IsXmlReadingCorrect;

    /// <summary>
    /// Until CompareTo runs this holds the enum default 0, which is SameAge.
    /// </summary>
    private eAgeComparison _AgeComparison;
    private FileEntryData _Other;

    #endregion Parameter

    //########################################################

    #region Properties

    public string Name
    {
      get
      {
        return _FileName;
      }
    }


    public FileListDataWeb Parent
    {
      get
      {
        return _Parent;
      }
      set
      {
        _Parent = value;
      }
    }

    public object Tag
    {
      get
      {
        return _Tag;
      }
      set
      {
        _Tag = value;
      }
    }

    //-----------------

    public string FileName
    {
      get
      {
        return _FileName;
      }
    }




    public string Path
    {
      get
      {
        return _Path;
      }

      set
      {
        _Path = value;
      }
    }

    public string FullPath
    {
      get
      {
        // Joins with a backslash. For example, Path "C:\Dl" and name "a.zip" give "C:\Dl\a.zip";
        // an empty Path gives "\a.zip".
        return _Path + "\\" + _FileName;
      }
    }






    //-----------------

    public TimeStamp DateOfRelease
    {
      get
      {
        return _DateOfRelease;
      }
    }

    /// <summary>
    /// The parameterless constructor leaves the timestamp null, so that case reports false before
    /// the TimeStamp's own check is consulted.
    /// </summary>
    public bool IsDateCorrect
    {
      get
      {
        if (_DateOfRelease == null)
          return false;

        return _DateOfRelease.IsCorrectInitialized;
      }
    }

    public string Date
    {
      get
      {
        return _DateOfRelease.Value;
      }

      // Null or empty text is ignored and the previous timestamp is kept; any other text is parsed
      // by the TimeStamp string constructor.
      set
      {
        if (string.IsNullOrEmpty(value))
          return;

        _DateOfRelease = new TimeStamp(value);
      }
    }


    public void SetDateOfRelease(TimeStamp NewDateOfRelease)
    {
      // A null argument leaves the current timestamp unchanged.
      if (NewDateOfRelease == null)
        return;

      _DateOfRelease = NewDateOfRelease;
    }



    public DirectoryInfo DownloadDir
    {
      get
      {
        return _DownloadDir;
      }

      set
      {
        // Also moves Path to this directory's full name. Setting null clears the directory but
        // leaves Path at its previous value.
        _DownloadDir = value;

        if (value != null)
          _Path = _DownloadDir.FullName;
      }
    }


    public Uri RootUrl
    {
      get
      {
        return _RootUrl;
      }

      set
      {
        if (value == null)
        {
          _RootUrl = null;
          return;
        }

        // Stores a new Uri built from the absolute form rather than the caller's instance.
        _RootUrl = new Uri(value.AbsoluteUri);

      }

    }

    public bool IsOnTheInternet
    {
      get
      {
        return _IsOnTheInternet;
      }
    }




    /// <summary>
    /// Order matters: RootUrl and DownloadDir are set first because the WebLoaderFile constructor
    /// reads _RootUrl.AbsoluteUri and _DownloadDir, so both arguments must be non-null. Calling
    /// this again replaces both the loader and the DownloadEvents object, so handlers attached to
    /// the old DownloadEvents do not carry over.
    /// </summary>
    public void SetUrlAndDir(Uri SourceRootUrl, DirectoryInfo TargetDir)
    {
      RootUrl                 = SourceRootUrl;

      DownloadDir             = TargetDir;


      _WebFileDownload         = new WebLoaderFile(_FileName, _RootUrl.AbsoluteUri, _DownloadDir);

      _DownloadEvents          = new WebDownloadEvents(_FileName);

      _WebFileDownload.DownLoadProgress += new DownLoadProgressEventHandler(_DownloadEvents.OnDownLoadProgress);
      _WebFileDownload.DownloadEnd      += new EventHandler(_DownloadEvents.OnDownloadEnd);
      _WebFileDownload.DownloadError    += new ErrorEventHandler(_DownloadEvents.OnDownloadError);

    }

    public WebDownloadEvents DownloadEvents
    {
      get
      {
        return _DownloadEvents;
      }
    }




    public bool CheckConnection()
    {
      if (_WebFileDownload == null)
        return false;

      // The result is also kept in IsOnTheInternet for later reads.
      _IsOnTheInternet = _WebFileDownload.CheckConnection();

      return _IsOnTheInternet;
    }



    /// <summary>
    /// True means only that the asynchronous download was started after the loader and an existing
    /// target directory were confirmed. Completion and failures arrive through DownloadEvents.
    /// </summary>
    public bool Download()
    {
      if (_WebFileDownload == null)
        return false;

      if (_DownloadDir == null)
        return false;

      if (_DownloadDir.Exists == false)
        return false;

      _WebFileDownload.Download();

      return true;
    }

    public bool IsSelected
    {
      get
      {
        return _IsSelected;
      }

      set
      {
        _IsSelected = value;
      }
    }


    #endregion properties

    //########################################################

    #region Instantiating

    public FileEntryDataWeb()
    {

    }

    public FileEntryDataWeb(string Name)
    {
      _FileName      = Name;

      _DateOfRelease = new TimeStamp();

    }

    /// <summary>
    /// A constructor cannot report failure, so callers check IsXmlReadingCorrect after
    /// construction.
    /// </summary>
    public FileEntryDataWeb(FileListDataWeb Parent, XmlNode Data)
    {
      _Parent = Parent;
      ReadXml(Data);
    }



    private void InitWebFileDownload()
    {
      if (_DownloadDir == null)
      {

      }
      else
      {
        _DownloadEvents = new WebDownloadEvents(_FileName);

        _WebFileDownload.DownLoadProgress += new DownLoadProgressEventHandler(_DownloadEvents.OnDownLoadProgress);
        _WebFileDownload.DownloadEnd      += new EventHandler(_DownloadEvents.OnDownloadEnd);
        _WebFileDownload.DownloadError    += new ErrorEventHandler(_DownloadEvents.OnDownloadError);

      }
    }

    public bool IsXmlReadingCorrect
    {
      get
      {
        return _IsXmlReadingCorrect;
      }
    }


    public bool ReadXml(XmlNode PNode)
    {

      // Fields are first reset to a placeholder name and a TimeStamp(1, 1, 1), so a failed read
      // never leaves values from an earlier read. The date is parsed before the name is checked,
      // so a node that has DateOfRelease but no usable Name keeps the parsed date with the
      // placeholder name.
      _IsXmlReadingCorrect = false;

      _FileName          = "xxxxxxxx.xxx";
      _DateOfRelease     = new TimeStamp(1, 1, 1);






      if (PNode == null)
        return false;

      // Only an element named exactly "File" is accepted.
      if (PNode.Name.Equals("File") == false)
        return false;

      XmlAttribute Att;

      Att = _XmlHelper.GetAttribute(PNode, "DateOfRelease");

      if (Att == null)
        return false;

      _DateOfRelease = new TimeStamp(Att.Value);



      Att = _XmlHelper.GetAttribute(PNode, "Name");

      if (Att == null)
        return false;

      if (string.IsNullOrEmpty(Att.Value))
        return false;


      _FileName = Att.Value;


      _IsXmlReadingCorrect = true;


      return true;
    }


    /// <summary>
    /// Writes the same two attributes that ReadXml reads, so the node it produces can be read back
    /// into an equal entry.
    /// </summary>
    public XmlNode WriteXml(XmlDocument XmlDoc)
    {
      if (XmlDoc == null)
        return null;


      XmlNode _Node = _XmlHelper.MakeNode(XmlDoc, "File");


      _Node.Attributes.Append(_XmlHelper.MakeAttribute(XmlDoc, "DateOfRelease", _DateOfRelease.Value));

      _Node.Attributes.Append(_XmlHelper.MakeAttribute(XmlDoc, "Name", _FileName));


      return _Node;
    }




    #endregion Instantiating



    #region Check Mechanism

    public eAgeComparison AgeState
    {
      get
      {
        return _AgeComparison;
      }
    }


    public FileEntryData Other
    {
      get
      {
        return _Other;
      }
    }



    /// <summary>
    /// A null other, or one with a different file name, counts as IsYounger. Otherwise the release
    /// dates decide: a later date here gives IsYounger (1), an earlier one gives IsOlder (-1) and
    /// an equal one gives SameAge (0). Undefined is never produced here. The other entry is kept in
    /// Other, whatever the outcome.
    /// </summary>
    public int CompareTo(FileEntryData other)
    {
      _Other = other;

      if (other == null)
        _AgeComparison = eAgeComparison.IsYounger;

      else  if (_FileName.Equals(other.FileName) == false)
        _AgeComparison = eAgeComparison.IsYounger;

      else  if (_DateOfRelease.DateTime > other.DateOfRelease.DateTime)
        _AgeComparison = eAgeComparison.IsYounger;

      else  if (_DateOfRelease.DateTime < other.DateOfRelease.DateTime)
        _AgeComparison = eAgeComparison.IsOlder;

      else
        _AgeComparison = eAgeComparison.SameAge;

      return (int)_AgeComparison;

    }

    #endregion Check Mechanism




  }



}



namespace melleria.Update {
    public class Updater {
        private System.Uri _SourceConfigFile;

        private System.IO.FileInfo _TargetConfigFile;

        private System.IO.DirectoryInfo _WorkingDir;

        private UpdateDataWeb _SourceData;

        private UpdateData _WorkingData;

        private UpdateData _TargetData;
        public string Name {
            get {
                return _Name;
            }
        }

        public System.Uri SourceConfigFile {
            get {
                return _SourceConfigFile;
            }
        }

        public System.IO.FileInfo TargetConfigFile {
            get {
                return _TargetConfigFile;
            }
        }

        public System.IO.DirectoryInfo WorkingDir {
            get {
                return _WorkingDir;
            }
        }

        /// <summary>
        /// Name kept when the parameterless constructor is used, since that constructor skips Init.
        /// </summary>
        private string _Name = "Updater";

        public UpdateDataWeb SourceData {
            get {
                return _SourceData;
            }
        }

        public Updater() {
        }

        public Updater(string Name, System.Uri SourceConfigFile, System.IO.FileInfo TargetConfigFile, System.IO.DirectoryInfo WorkingDir) {
            Init(Name, SourceConfigFile, TargetConfigFile, WorkingDir);
        }

        /// <summary>
        /// A target config file is kept only if it exists; otherwise the field stays null. A
        /// missing working directory is created before it is stored.
        /// </summary>
        private void Init(string Name, System.Uri SourceConfigFile, System.IO.FileInfo TargetConfigFile, System.IO.DirectoryInfo WorkingDir) {
            _Name = Name;
            if (SourceConfigFile != null) {
                _SourceConfigFile = new System.Uri(SourceConfigFile.AbsoluteUri);
            }
            if (TargetConfigFile != null && TargetConfigFile.Exists) {
                _TargetConfigFile = new System.IO.FileInfo(TargetConfigFile.FullName);
            }
            if (WorkingDir != null) {
                if (!WorkingDir.Exists) {
                    WorkingDir.Create();
                }
                _WorkingDir = new System.IO.DirectoryInfo(WorkingDir.FullName);
            }
            // Receives the possibly null copied source URI and the caller's WorkingDir argument
            // itself, not the stored copy.
            _SourceData = new UpdateDataWeb(Name, _SourceConfigFile, this, WorkingDir);
        }
    }
}
