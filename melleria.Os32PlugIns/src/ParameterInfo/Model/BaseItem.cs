using System;
using Aga.Controls.Tree;
using Aga.Controls.Tree.NodeControls;

using System.Drawing;
using System.Windows.Forms;

namespace melleria.Os32PlugIns.ParameterInfo.Model
{
    /// <summary>
    /// BaseClass ..
    /// </summary>
    abstract public class BaseItem
    {
        #region Icon ..
        /// <summary>
        /// Icon für die Repräsentation im Tree ..
        /// </summary>
        private Image mIcon = null;

        /// <summary>
        /// gibt oder nimmt das Icon  der speziellen  Node ..
        /// </summary>
        public Image Icon
        {
            get { return mIcon; }
            set { mIcon = value; }
        }
        #endregion

        #region Path
        /// <summary>
        /// Path der sbei FileDaten behilflich ist ..
        /// </summary>
        private string mPath = string.Empty;

        /// <summary>
        /// gibt oder nimmt den Path  der speziellen  Node ..
        /// </summary>
        public string Path
        {
            // RootItem uses its name as path when none is given.
            get { return mPath; }
            set { mPath = value; }
        }
        #endregion

        #region Parent ..
        /// <summary>
        /// Parent-Object ..
        /// </summary>
        private BaseItem mParent = null;

        /// <summary>
        /// gibt oder nimmt das ParentObject der speziellen  Node ..
        /// </summary>
        public BaseItem Parent
        {
            // Null for a RootItem, which never sets it.
            get { return mParent; }
            set { mParent = value; }
        }
        #endregion

        #region Text
        /// <summary>
        /// der Text eines Eintrages ..
        /// </summary>
        private string mText = string.Empty;

        /// <summary>
        /// gibt oder nimmt den Text  der speziellen  Node ..
        /// </summary>
        public string Text
        {
            get { return mText; }
            set { mText = value; }
        }
        #endregion

        #region virtual Names ..
        /// <summary>
        /// gibt oder nimmt die Namen von abgeleiteten Items ..
        /// </summary>
        public abstract string Name { get; set; }
        /// <summary>
        /// gibt oder nimmt die Namen von abgeleiteten Items ..
        /// </summary>
        public abstract string Value { get; set; }

        /// <summary>
        /// Derived items keep font and brush in their own fields, so a null brush here depends on
        /// the derived item.
        /// </summary>
        public abstract System.Drawing.Font Font { get; set; }

        public abstract System.Drawing.Brush Brush { get; set; }

        /// <summary>
        /// RootItem and KommentarItem return null here, so code using it must handle a missing
        /// menu.
        /// </summary>
        public abstract System.Windows.Forms.ContextMenuStrip ContextMenuStrip { get; }
        #endregion

    }

    /// <summary>
    /// RootNode-Item ..
    /// </summary>
    public class RootItem : BaseItem
    {
        #region Members for Names and Labels ..
        /// <summary>
        /// gibt oder nimmt den echten Namen ..
        /// </summary>
        private string mName;
        /// <summary>
        /// The name is fixed at construction. Writes are ignored.
        /// </summary>
        public override string Name
        {
            get { return mName; }
            set { }
        }


        /// <summary>
        /// Node-Item für die speziellen Klassen ..
        /// </summary>
        private Menu mMenu;

        /// <summary>
        /// gibt oder nimmt das Modell der speziellen  Node ..
        /// </summary>
        public Menu Menu
        {
            // Null until assigned after construction.
            get { return mMenu; }
            set { mMenu = value; }
        }




        /// <summary>
        /// wenn ein Wert dargestellt werden soll ..
        /// </summary>
        private string mValue = string.Empty;
        /// <summary>
        /// gibt oder nimmt den echten Namen ..
        /// </summary>
        public override string Value
        {
            get { return mValue; }
            // Always the empty string. Writes are ignored.
            set { }
        }


        /// <summary>
        /// gibt oder nimmt die Font ..
        /// </summary>
        public override Font Font
        {
            get { return _font; }
            set { _font = value; }
        }

        /// <summary>
        /// gibt oder nimmt das Brush ..
        /// </summary>
        public override Brush Brush
        {
            get { return _Brush; }
            set
            {
                _Brush = value;
            }
        }

        private Font _font = null;
        private Brush _Brush = null;


        public override ContextMenuStrip ContextMenuStrip
        {
            get { return _ContextMenuStrip; }
        }
        /// <summary>
        /// Das ContextMenuStripe pro Item ..
        /// </summary>
        private ContextMenuStrip _ContextMenuStrip = null;
        #endregion


        #region Constructors ..
        /// <summary>
        /// Constructor ..
        /// </summary>
        public RootItem(string Name)
        {
            // With one argument the name doubles as the path.
            InitData(Name, Name);
        }

        /// <summary>
        /// Constructor ..
        /// </summary>
        public RootItem(string Name, string Path)
        {
            InitData(Name, Path);
        }

        /// <summary>
        /// private member for the initialising all data ..
        /// </summary>
        /// <param name="Name"></param>
        private void InitData(string Name, string Path)
        {
            mName = Name;
            this.Path = Path;
            mMenu = null; 
        }
        #endregion

    }






    #region Kommentar Item ..
    /// <summary>
    /// Kommentar-Item ..
    /// </summary>
    public class KommentarItem : BaseItem
    {
        #region Members for Names and Labels ..
        /// <summary>
        /// gibt oder nimmt den echten Namen ..
        /// </summary>
        private string mName;
        public override string Name
        {
            // Unlike RootItem, the name can be changed after construction.
            get { return mName; }
            set { mName = value; }
        }

        /// <summary>
        /// Kommentar-Item ..
        /// </summary>
        private Kommentar mKommentar;

        /// <summary>
        /// gibt oder nimmt das Modell der speziellen  Node ..
        /// </summary>
        public Kommentar Kommentar
        {
            get { return mKommentar; }
            set { mKommentar = value; }
        }




        /// <summary>
        /// wenn ein Wert dargestellt werden soll ..
        /// </summary>
        private string mValue = string.Empty;
        /// <summary>
        /// gibt oder nimmt den echten Namen ..
        /// </summary>
        public override string Value
        {
            get { return mValue; }
            // Always the empty string. Writes are ignored.
            set { }
        }


        /// <summary>
        /// gibt oder nimmt die Font ..
        /// </summary>
        public override Font Font
        {
            get { return _font; }
            set { _font = value; }
        }

        /// <summary>
        /// gibt oder nimmt das Brush ..
        /// </summary>
        public override Brush Brush
        {
            get { return _Brush; }
            set
            {
                _Brush = value;
            }
        }

        private Font _font = null;
        private Brush _Brush = null;


        public override ContextMenuStrip ContextMenuStrip
        {
            // Always null, because comment items have no context menu.
            get { return _ContextMenuStrip; }
        }
        /// <summary>
        /// Das ContextMenuStripe pro Item ..
        /// </summary>
        private ContextMenuStrip _ContextMenuStrip = null;
        #endregion


        #region Constructors ..
        /// <summary>
        /// Constructor ..
        /// </summary>
        public KommentarItem(string Name, BaseItem Parent)
        {
            InitData(Name, Parent);
        }

        /// <summary>
        /// private member for the initialising all data ..
        /// </summary>
        /// <param name="Name"></param>
        private void InitData(string Name, BaseItem Parent)
        {
            mName = Name;
            this.Parent = Parent;
            // Null until the Kommentar property is assigned.
            mKommentar = null;
        }
        #endregion

    }
    #endregion
}
