/*
 * A tree item for label nodes that stores a name, a parent, display settings (font, brush, context
 * menu) and an optional KommentarBase object in plain fields. The constructor sets name and
 * parent, and every other property is read and written directly with no checks.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using melleria.Os32PlugIns.ParameterInfo;

namespace melleria.Os32PlugIns.ParameterFile.Model {
    /// <summary>
    /// item type for label nodes
    /// </summary>
    public class KommentarItem : BaseItem {
        private string mName;
        private KommentarBase mKommentar = null;

        public override string Name {
            get {
                return mName;
            }
            set {
                mName = value;
            }
        }

        /// <summary>
        /// The setter discards every assignment, so Value always returns the empty string held in
        /// mValue.
        /// </summary>
        public override string Value
        {
            get {
                return mValue;
            }
            set
            {
            }
        }

        private String mValue = String.Empty;

        public override System.Drawing.Font Font {
            get {
                return _font;
            }
            set {
                _font = value;
            }
        }
        /// <summary>
        /// The font, brush and context menu start as null and stay null until a caller assigns
        /// them.
        /// </summary>
        private System.Drawing.Font _font = null;

        public override System.Drawing.Brush Brush {
            get {
                return _Brush;
            }
            set {
                _Brush = value;
            }
        }
        private System.Drawing.Brush _Brush = null;

        public override System.Windows.Forms.ContextMenuStrip ContextMenuStrip {
            get {
                return _ContextMenuStrip;
            }
            set {
                _ContextMenuStrip = value;
            }
        }
        private System.Windows.Forms.ContextMenuStrip _ContextMenuStrip = null;

        public KommentarItem(string Name, BaseItem Parent) : base() {
            InitData(Name, Parent);
        }

        /// <summary>
        /// Clears mKommentar, so a new item carries no comment object until Kommentar is set.
        /// </summary>
        private void InitData(string Name, BaseItem Parent) {
            mName = Name;
            this.Parent = Parent;
            mKommentar = null;
        }

        /// <summary>
        /// Holds the attached comment object, which may be null; set stores any value without
        /// validation.
        /// </summary>
        public KommentarBase Kommentar {
            get {
                return mKommentar;
            }
            set {
                mKommentar = value;
            }
        }
    }

}
