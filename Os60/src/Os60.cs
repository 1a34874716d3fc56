/*
 * Reads the user's Os60 configuration. The constructor looks for Os60\Data\Configs\Os60Config.xml
 * under the Personal special folder, loads it into an XmlDocument and fills a Company from the
 * attributes of the root's "Company" child. When that succeeds, the company's Icon and Picture
 * names are handed to a Config bound to the same directory, whose setters load the image files if
 * they exist; otherwise an empty Config with no directory is used. Company normalises its web and
 * update addresses by splitting them with UriTester and rebuilding them, with "http" as the
 * fallback scheme, before making Uri objects. Disposing Os60Config disposes the Config, which
 * releases the loaded bitmap and icon.
 */
using System;
using System.Windows.Forms;
using System.IO;

using System.Xml;        

namespace melleria
{    public class Os60Config : IDisposable
    {
        private string _Name = "Os60Config";
        private DirectoryInfo _Os60Directory;
        /// <summary>
        /// Init sets these one at a time and returns early when a directory is missing, so they can
        /// stay null; LoadXml relies on Init having confirmed the file exists first.
        /// </summary>
        private DirectoryInfo _ConfigFileDir = null;
        private FileInfo _ConfigFile = null;
        /// <summary>
        /// True only when both directories and the file exist and the Company node passes
        /// Company.LoadXml.
        /// </summary>
        private bool _IsLoaded = false;

        private Company _CompanyInfo = new Company();
        private Config _ConfigData = null;
        private XmlDocument _xmlDoc = new XmlDocument();

        public Os60Config()
        {
            // The assignment inside the condition records Init's result in _IsLoaded and branches
            // on it at once. The names are set only after Config has the directory, because the
            // setters resolve them against that path; with no directory they leave the images
            // null.
            if (_IsLoaded = Init())
            {
                _ConfigData = new Config(_ConfigFileDir);
                _ConfigData.IconName = _CompanyInfo.Icon;
                _ConfigData.PictureName = _CompanyInfo.Picture;
            }
            else
            {
                // The fallback Config has no directory, so ConfigData is never null even when
                // loading fails.
                _ConfigData = new Config();
            }
        }

        #region Public Properties
        public DirectoryInfo Os60Directory
        {
            get { return _Os60Directory; }
        }

        public string Name
        {
            get { return _Name; }
        }

        public bool IsLoaded
        {
            get { return _IsLoaded; }
        }

        public Company CompanyInfo
        {
            get { return _CompanyInfo; }
        }

        public Config ConfigData
        {
            get { return _ConfigData; }
        }
        #endregion
        #region Private Methods
        /// <summary>
        /// Returns false instead of throwing: exceptions from reading or parsing the XML are caught
        /// here, so Init's message box never shows them. A missing Company child makes GetChildNode
        /// return null, which Company.LoadXml rejects.
        /// </summary>
        private bool LoadXml()
        {
            try
            {
                // Load the Config XML
                // --------------------
                _xmlDoc.Load(_ConfigFile.FullName);

                // Get Document Element Node
                // --------------------------
                XmlNode xmlRoot = _xmlDoc.DocumentElement;

                // Company Node
                // ----------------
                if (_CompanyInfo.LoadXml(GetChildNode(xmlRoot, "Company")) == false)
                    return false;

                return true;
            }
            catch (Exception Error)
            {
                string ErrorMsg = Error.Message;
                return false;
            }
        }

        /// <summary>
        /// Searches direct children only, by exact case-sensitive name; the first match wins, and
        /// null means there is none.
        /// </summary>
        private XmlNode GetChildNode(XmlNode Root, string ChildName)
        {
            foreach (XmlNode child in Root.ChildNodes)
            {
                if (child.Name == ChildName)
                    return child;
            }
            return null;
        }

        /// <summary>
        /// Same rule applied to Root's attributes: first exact match, or null.
        /// </summary>
        private XmlAttribute GetAttributeNode(XmlNode Root, string Name)
        {
            foreach (XmlAttribute attribute in Root.Attributes)
            {
                if (attribute.Name == Name)
                    return attribute;
            }
            return null;
        }
        #endregion
        #region IDisposable Member
        public void Dispose()
        {
            // dispose of the managed and unmanaged resources
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        private bool _disposed;
        /// <summary>
        /// The _disposed flag makes repeated calls harmless; the Config is disposed only on the
        /// explicit path, where disposing is true.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    if (_ConfigData != null)
                        _ConfigData.Dispose();
                }

                _disposed = true;
            }
        }
        #endregion
        #region Init
        /// <summary>
        /// A missing directory or file returns false quietly; only exceptions reach the message
        /// box. i marks how far the steps got, so "pos" tells which step threw: "0" is the special
        /// folder lookup, "1" the Os60 directory, "2" the Configs directory, "3" the file check.
        /// </summary>
        private bool Init()
        {
            string i = "0";
            try
            {
                string StrUserPath = (Environment.GetFolderPath(Environment.SpecialFolder.Personal));
                i = "1";

                // Paths are joined with a literal backslash; for example, a Personal folder of
                // D:\Docs leads to D:\Docs\Os60\Data\Configs\Os60Config.xml.
                _Os60Directory = new DirectoryInfo(StrUserPath + @"\Os60");
                if (_Os60Directory.Exists == false)
                    return false;

                i = "2";
                _ConfigFileDir = new DirectoryInfo(_Os60Directory.ToString() + @"\Data\Configs");
                if (_ConfigFileDir.Exists == false)
                    return false;

                i = "3";
                _ConfigFile = new FileInfo(_ConfigFileDir.ToString() + @"\Os60Config.xml");
                if (_ConfigFile.Exists == false)
                    return false;

                // LoadXml catches its own exceptions, so failures from here on come back as false
                // without a message box.
                return LoadXml();

            }
            catch (Exception Err)
            {
                string ErrText = "";
                ErrText = "Type = " + Err.GetType().Name + "\n";
                ErrText += "Source = " + Err.Source + "\n";
                ErrText += "Message  = " + Err.Message + "\n";
                ErrText += "StackTrace  = " + Err.StackTrace + "\n";
                ErrText += "pos  = " + i + "\n";

                MessageBox.Show(ErrText, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;

            }
        }
        #endregion
    }

    public class Company
    {
        /// <summary>
        /// Stays "00" whenever the attribute is not accepted by CheckCompanyId.
        /// </summary>
        private string _CompanyId = "00";
        private string _Name = "";
        private string _Address = "";
        private string _WebPage = "";
        private Uri _WebUrl = null;
        private string _UpdatePage = "";
        /// <summary>
        /// Null until LoadXml builds it from _UpdatePage.
        /// </summary>
        private Uri _UpdateUrl = null;
        private string _Picture = "";
        private string _Icon = "";

        #region public Properties
        public string CompanyId
        {
            get { return _CompanyId; }
        }
        public string Name
        {
            get { return _Name; }
        }
        public string Address
        {
            get { return _Address; }
        }
        public string WebPage
        {
            get { return _WebPage; }
        }
        public Uri WebUrl
        {
            get { return _WebUrl; }
        }
        public string UpdatePage
        {
            get { return _UpdatePage; }
        }
        public Uri UpdateUrl
        {
            get { return _UpdateUrl; }
        }
        public string Picture
        {
            get { return _Picture; }
        }
        public string Icon
        {
            get { return _Icon; }
        }

        #endregion
        #region Constructor
        public Company()
        { }
        /// <summary>
        /// The result of LoadXml is discarded, so a failed load leaves the default or partly filled
        /// fields with no signal.
        /// </summary>
        public Company(XmlNode Root)
        {
            LoadXml(Root);
        }
        #endregion
        #region public Methods
        /// <summary>
        /// Fields are assigned as the attributes are read, so a node that fails the count check
        /// still leaves the values it had. XML forbids duplicate attribute names, so Item reaches 7
        /// only when all seven known attributes are present; unknown attributes are ignored.
        /// </summary>
        public bool LoadXml(XmlNode Root)
        {
            int Item = 0;

            if (Root == null)
                return false;

            foreach (XmlAttribute Attribute in Root.Attributes)
            {
                switch (Attribute.Name)
                {
                    case "CompanyId": _CompanyId = CheckCompanyId(Attribute.Value); Item++; break;
                    case "Name": _Name = Attribute.Value; Item++; break;
                    case "Address": _Address = Attribute.Value; Item++; break;
                    case "WebPage": _WebPage = Attribute.Value; Item++; break;
                    // The attribute named "UpdateUrl" fills the string _UpdatePage; _UpdateUrl
                    // itself is built from it below.
                    case "UpdateUrl": _UpdatePage = Attribute.Value; Item++; break;
                    case "Picture": _Picture = Attribute.Value; Item++; break;
                    case "Icon": _Icon = Attribute.Value; Item++; break;
                }
            }

            if (Item != 7)
                return false;

            //WebUri
            _WebPage = CheckSchemehttp(_WebPage);
            _WebUrl = MakeUrl(_WebPage);

            //UpdateUri
            _UpdatePage = CheckSchemehttp(_UpdatePage);
            if((_UpdateUrl=MakeUrl(_UpdatePage))==null)
                return false;

            return true;
        }

        #endregion
        #region Check Methods
        /// <summary>
        /// Accepts only a two-character string that int.TryParse reads as 0 to 99, and returns it
        /// unchanged: "07" stays "07", while "7" and "100" fail the length test and "-1" parses but
        /// is out of range, so all three become "00".
        /// </summary>
        private string CheckCompanyId(string Source)
        {

            string CompanyId = "00";

            if (string.IsNullOrEmpty(Source))
                return CompanyId;

            if (Source.Length != 2)
                return CompanyId;

            int Id = 0;
            if (int.TryParse(Source, out Id))
            {
                if (Id >= 0 && Id <= 99)
                    return Source;
            }

            return CompanyId;
        }

        private string CheckSchemehttp(string UriString)
        {
            string Uri = "";

            UriTester Tester = null;
            Tester = new UriTester(UriString);

            if (Tester.HasScheme)
                Uri = Tester.Scheme+"://";
            else
                Uri = "http://";

            if (Tester.HasAuthority)
                Uri +=Tester.Authority ;

            if (Tester.HasPath )
                Uri += Tester.Path;

            // The query is part of Path already (the parser leaves it there); the fragment is added.
            if (Tester.HasFragment)
                Uri += UriTester.cFragmentDelimeter + Tester.Fragment;


            if (string.IsNullOrEmpty(UriString))
                return Uri; ;

            try
            {
                // The Uri is built only as a format test; if its constructor throws, an empty
                // string is returned, and MakeUrl turns that into null.
                Uri resultUri = new Uri(Uri);
            }
            catch (Exception)
            {
                Uri = "";
            }


            return Uri;
        }

        /// <summary>
        /// Returns null for null, empty or unparsable input; otherwise it returns the absolute Uri
        /// that the string constructor accepts.
        /// </summary>
        private Uri MakeUrl(string UriString)
        {
            if (string.IsNullOrEmpty(UriString))
                return null;

            try
            {
                Uri resultUri = new Uri(UriString);
                return resultUri;
            }
            catch (Exception e)
            {
                string err = e.Message;
            }

            return null;
        }
        #endregion
    }

    public class Config : IDisposable
    {
        private string _Name = "ConfigData";
        /// <summary>
        /// Null means no directory, so setting a name clears the image instead of reading a file.
        /// </summary>
        private DirectoryInfo _Path = null;
        private string _PictureName = "";
        private FileInfo _PictureFile = null;
        private string _IconName = "";
        private FileInfo _IconFile = null;
        private System.Drawing.Bitmap _Picture = null;
        private System.Drawing.Icon _Icon = null;

        #region Public Properties
        public string Name
        {
            get { return _Name; }
        }

        public string PictureName
        {
            get { return _PictureName; }
            // The name is stored even when no image is loaded. The bitmap is read from the
            // directory path plus the name when that file exists, otherwise it is null. A file
            // that is not a valid image makes the Bitmap constructor throw out of the setter.
            set
            {
                _PictureName = value;

                if (_Path == null)
                {
                    _Picture = null;
                    return;
                }

                _PictureFile = new FileInfo(_Path + @"\" + _PictureName);
                if (_PictureFile.Exists == false)
                {
                    _Picture = null;
                    return;
                }

                if (_PictureFile.Exists)
                    _Picture = new System.Drawing.Bitmap(_PictureFile.FullName);

            }

        }

        public System.Drawing.Bitmap Picture
        {
            get { return _Picture; }
        }

        public string IconName
        {
            get { return _IconName; }
            // Same lookup as PictureName, except that when a directory is set and the file is
            // absent, _Icon keeps whatever it held before.
            set
            {
                _IconName = value;

                if (_Path == null)
                {
                    _Icon = null;
                    return;
                }

                _IconFile = new FileInfo(_Path + @"\" + _IconName);
                if (_IconFile.Exists)
                    _Icon = new System.Drawing.Icon(_IconFile.FullName);

            }
        }

        public System.Drawing.Icon Icon
        {
            get { return _Icon; }
        }

        #endregion
        #region Constructor
        public Config()
        {

        }
        public Config(DirectoryInfo ConfigDirectory)
        {
            _Path = ConfigDirectory;
        }

        #endregion
        #region IDisposable Member
        public void Dispose()
        {
            // dispose of the managed and unmanaged resources
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        private bool _disposed;
        /// <summary>
        /// Releases the bitmap and icon this object loaded, once only, guarded by _disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    if (_Picture != null)
                        _Picture.Dispose();

                    if (_Icon != null)
                        _Icon.Dispose();
                }

                _disposed = true;
            }
        }
        #endregion
    }

    /// <summary>
    /// Splits a URI string into scheme, authority, path, query and fragment using plain string
    /// splits rather than System.Uri, and reports whether a scheme and a non-empty remainder were
    /// found.
    /// </summary>
    public class UriTester
    {
        #region Constant
        public const string cDefaultScheme = "http";
        public const string cSchemeDelimeter = ":";
        public const string cQueryDelimeter = "?";
        public const string cFragmentDelimeter = "#";
        /// <summary>
        /// Parsing this gives scheme "foo", authority "example.com:8042" (the port stays), path
        /// "/over/there?name=ferret", query "name=ferret" and fragment "nose"; the parameterless
        /// constructor then replaces the scheme with "http".
        /// </summary>
        public const string cTestUri = "foo://example.com:8042/over/there?name=ferret#nose";
        #endregion

        private string _Scheme = "";
        private string _Authority = "";
        private string _Path = "";
        private string _Query = "";
        private string _Fragment = "";
        private string _OrgUriString = "";

        private bool _IsCorrectUriString;

        #region "Properties

        public string Scheme
        {
            get { return _Scheme; }
        }
        /// <summary>
        /// The Has properties only test for non-empty text, so an empty part and an absent part
        /// look the same.
        /// </summary>
        public bool HasScheme
        {
            get { return _Scheme.Length > 0; }
        }
        public string Authority
        {
            get { return _Authority; }
        }
        public bool HasAuthority
        {
            get { return _Authority.Length > 0; }
        }
        public string Path
        {
            get { return _Path; }
        }
        public bool HasPath
        {
            get { return _Path.Length > 0; }
        }
        public string Query
        {
            get { return _Query; }
        }
        public bool HasQuery
        {
            get { return _Query.Length > 0; }
        }
        public string Fragment
        {
            get { return _Fragment; }
        }
        public bool HasFragment
        {
            get { return _Fragment.Length > 0; }
        }
        public string OrgUriString
        {
            get { return _OrgUriString; }
        }
        public bool IsCorrectUriString
        {
            get { return _IsCorrectUriString; }
        }

        #endregion

        #region Constructor
        public UriTester()
        {
            _OrgUriString = cTestUri;
            _IsCorrectUriString = UriStringParser(_OrgUriString);
            SetDefaultScheme();
        }

        /// <summary>
        /// The parts stay as the parser left them even when it returns false; _OrgUriString stays
        /// empty on this path.
        /// </summary>
        public UriTester(string UriString)
        {
            _IsCorrectUriString = UriStringParser(UriString);
        }
        #endregion

        private void SetDefaultScheme()
        {
            _Scheme = cDefaultScheme;
        }
        
        /// <summary>
        /// Parses again into this instance, overwriting every part set by the constructor and
        /// ignoring the parser's result.
        /// </summary>
        public string GetAuthority(string UriString)
        {
            UriStringParser(UriString);
            return _Authority;
        }

        /// <summary>
        /// Clears all parts first, so a repeated or failed parse never keeps old values. It returns
        /// false for empty input, for nothing before '#' or '?', for nothing after the scheme, and
        /// when no scheme was found; parts found before that point stay set.
        /// </summary>
        private bool UriStringParser(string UriString)
        {
            _Scheme = "";
            _Authority = "";
            _Path = "";
            _Query = "";
            _Fragment = "";

            if (string.IsNullOrEmpty(UriString))
                return false;

            string TempString = UriString;

            string AuthorityAndPath = "";
            string SchemeAndAuthority = "";
            string QueryString = "";


            if (TempString.Length == 0)
                return false;

            // Only the text between the first and second '#' becomes the fragment; for example,
            // "a#b#c" gives "b". The same applies to '?' below.
            string[] x1 = TempString.Split(cFragmentDelimeter[0]);
            if (x1.Length > 1)
                _Fragment = x1[1];

            SchemeAndAuthority = x1[0];
            if (SchemeAndAuthority.Length == 0)
                return false;

            // x2 supplies only _Query and the emptiness check. The scheme split works on
            // SchemeAndAuthority, which still holds the '?' part, so the query also ends up inside
            // _Path.
            string[] x2 = SchemeAndAuthority.Split(cQueryDelimeter[0]);
            if (x2.Length > 1)
                _Query = x2[1];

            AuthorityAndPath = x2[0];
            if (AuthorityAndPath.Length == 0)
                return false;

            // The scheme split uses the text left of '?', not AuthorityAndPath. It splits at the
            // first ':' only, so a port stays with the authority.
            string[] x3 = SchemeAndAuthority.Split(new char[] { cSchemeDelimeter[0] }, 2);

            // No ':' means no scheme. The whole text is treated as authority and path, and the
            // method later returns false with those parts filled.
            if (x3.Length == 1)
            {
                // no scheme And Path
                AuthorityAndPath = x3[0];
            }
            else
            {
                // Scheme Exist
                _Scheme = x3[0];
                AuthorityAndPath = x3[1];
            }

            //no Authority and Path
            if ((AuthorityAndPath.StartsWith("//")))
                AuthorityAndPath = AuthorityAndPath.Substring(2);

            if (AuthorityAndPath.Length == 0)
                return false;

            // Everything before the first '/' is the authority, and the remaining segments are
            // rejoined with '/', so "host/a/b/" gives the path "/a/b/".
            string[] x5 = AuthorityAndPath.Split("/".ToCharArray());
            _Authority = x5[0];

            if (x5.Length > 1)
            {
                for (int x = 1; x < x5.Length; x++)
                    _Path += "/" + x5[x];
            }

            if (_Scheme.Length == 0)
                return false;

            return true;
        }
 


    }
}
