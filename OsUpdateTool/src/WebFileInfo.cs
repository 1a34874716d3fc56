/*
 * Reads one downloadable file description from an XML element: a name, a text, an absolute URI and
 * an optional SHA-256 hash string. After a valid load the URI is split into its last segment, kept
 * as FileName, and the remaining text, kept as UriPaths.
 */
using System;
using System.Xml;

namespace melleria.Update
{
    public  class WebFileInfo
    {
        public string Name { get { return _Name; } }
        public string Text { get { return _Text; } }
        public string UriString { get { return _UriString; } }
        public Uri Uri { get { return _Uri; } }
        public string UriPaths { get { return _UriPaths; } }
        public string FileName { get { return _FileName; } }
        public string hash_sha256 { get { return _hash_sha256; } }
        private string _Name = "";
        private string _Text = "";
        private string _UriString = "";
        private Uri _Uri = null;
        private string _UriPaths = "";
        private string _FileName = "";
        private string _hash_sha256 = "";

        public WebFileInfo()
        {
        }

     

        /// <summary>
        /// Attribute names match case-insensitively, and the last match wins. Name and text are
        /// stored before the URI is checked, so a rejected URI leaves them updated while Uri is set
        /// to null.
        /// </summary>
        public bool Load(XmlNode Root)
        {
            if (Root == null) { return false; }

            string name = "";
            string text = "";
            string uristring = "";
            string hash_sha256 = "";

            foreach (XmlAttribute item in Root.Attributes)
            {
                switch (item.Name.ToUpperInvariant())
                {
                    case "NAME":
                        {
                            name = item.Value;
                            break;
                        }
                    case "TEXT":
                        {
                            text = item.Value;
                            break;
                        }
                    case "URI":
                        {
                            uristring = item.Value;
                            break;
                        }
                    case "HASH_SHA256":
                        {
                            hash_sha256 = item.Value;
                            break;
                        }
                }
            }

            if (string.IsNullOrEmpty(name)) { return false; }
            if (string.IsNullOrEmpty(text)) { return false; }

            if (string.IsNullOrEmpty(uristring)) { return false; }
            

            _Name = name;
            _Text = text;
            
            if (( _Uri = BuildUri(uristring)) == null ){return false; }
            _UriString = uristring;
            _hash_sha256 = hash_sha256;

            ParseFileInfo(_Uri);
            return true;
        }

        private Uri BuildUri(string uristring)
        {

            try
            {
                if(!Uri.IsWellFormedUriString(uristring, UriKind.Absolute)) { return null; }
                _Uri = new Uri(uristring);

                return _Uri;
            }
            catch  { return null; }
        }

        private void ParseFileInfo(Uri Uri)
        {
           string test = Uri.OriginalString;
            string[] parts = Uri.Segments;
            int cnt = parts.Length;
           _FileName = parts[cnt - 1];
            // Only the last occurrence of "/" plus the file name is removed; a root URI keeps its text.
            int idx = _FileName == "/" ? -1 : test.LastIndexOf("/" + _FileName, StringComparison.Ordinal);
            _UriPaths = idx < 0 ? test : test.Remove(idx, _FileName.Length + 1);
        }
    }
}
