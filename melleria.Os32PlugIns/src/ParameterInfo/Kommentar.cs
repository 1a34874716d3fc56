using System;
using System.Collections.Generic;

namespace melleria.Os32PlugIns.ParameterInfo
{
    /// <summary>
    /// A comment line of a menu, keyed by its position in the menu.
    /// </summary>
    public class KommentarBase : ICloneable
    {
        private int mKey = 0;

        public int Key
        {
            get { return mKey; }
            set { mKey = value; }
        }

        private string mText = string.Empty;

        public string Text
        {
            get { return mText; }
            set { mText = value; }
        }

        public object Clone()
        {
            KommentarBase item = new KommentarBase();
            item.Key = mKey;
            item.Text = mText;
            return item;
        }
    }

    /// <summary>
    /// A comment line of a menu read from the unit (code 9a).
    /// </summary>
    public class Kommentar : KommentarBase
    {
        public Kommentar(int Key, string Text)
        {
            this.Key = Key;
            this.Text = Text;
        }
    }

    /// <summary>
    /// The comments of one menu keyed by position; Menu holds Kommentar, Menubase KommentarBase.
    /// </summary>
    public class KommentarListe
    {
        private Dictionary<int, KommentarBase> mChildren = new Dictionary<int, KommentarBase>();

        public Dictionary<int, KommentarBase> Children
        {
            get { return mChildren; }
        }

        public int Count
        {
            get { return mChildren.Count; }
        }
    }
}
