/*
 * Reads one file description from an XML element's attributes and binds it to a file that must
 * already exist on disk. It keeps the file's name, text, path and an optional SHA-256 hash string
 * for later use. Load is the only way to fill the object; a fresh instance holds empty strings and
 * a null FileInfo.
 */
using System;
using System.IO;
using System.Xml;

namespace melleria.Update
{
    public class LocalFileInfo
    {
        public string Name { get { return _Name; } }
        public string Text { get { return _Text; } }
        public string PathString { get { return _FullPathString; } }
        public FileInfo FileInfo { get { return _FileInfo; } }

        public string hash_sha256 { get { return _hash_sha256; } }

        private string _Name = "";
        private string _Text = "";
        private string _FullPathString = "";
        private FileInfo _FileInfo = null;
        private string _hash_sha256 = "";

        public LocalFileInfo()
        {
        }



        /// <summary>
        /// Attribute names match case-insensitively, so "Name" and "NAME" both count, and if both
        /// appear the later one in document order wins. Name, text and path are required; the hash
        /// is not required and is kept unchecked, even when empty. Name and text are stored before
        /// the file is checked, so a failed path leaves them updated while FileInfo becomes null.
        /// </summary>
        public bool Load(XmlNode Root)
        {
            if (Root == null) { return false; }

            string name = "";
            string text = "";
            string fullpath = "";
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
                    case "PATH":
                        {
                            fullpath = item.Value;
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

            if (string.IsNullOrEmpty(fullpath)) { return false; }

            _Name = name;
            _Text = text;

            if ((_FileInfo = BuildFileInfo(fullpath)) == null) { return false; }
            _FullPathString = fullpath;

            _hash_sha256 = hash_sha256;

            return true;
        }

        /// <summary>
        /// Returns null for an empty path, for a path the FileInfo constructor rejects (the
        /// exception is swallowed) and for a file that does not exist at this moment.
        /// </summary>
        private FileInfo BuildFileInfo(string fullpathstring)
        {

            try
            {
                if(string.IsNullOrEmpty(fullpathstring)) { return null; }

                FileInfo file = new FileInfo(fullpathstring);

                if(!file.Exists) { return null; }

                return file;
            }
            catch { return null; }
        }

    }

}
