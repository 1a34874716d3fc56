/*
 * Makes a concrete tree node for one Input object, keeping its own name, font, brush and context
 * menu while passing Text through to the wrapped Input. The constructors set the name and path,
 * with the one-argument form reusing the name as the path, and leave Input null. A caller must
 * assign Input before Text is read or written, or a NullReferenceException follows.
 */
using System.Windows.Forms;
using System.Drawing;
using melleria.Messaging;

namespace melleria.Os32PlugIns.Input.Model
{
    public class InputItem : BaseItem
    {
        #region Properties
        public override string Name
        {
            get
            {
                return mName;
            }
            set
            {
                mName = value;
            }
        }

        /// <summary>
        /// Hides BaseItem.Text rather than overriding it. Code holding this object as a BaseItem
        /// reads and writes the base field, while code holding it as an InputItem goes to
        /// Input.Text.
        /// </summary>
        public string Text
        {
            get
            {
                return mInput.Text;
            }
            set
            {
                mInput.Text = value;
            }
        }

        public Input Input
        {
            get
            {
                return mInput;
            }
            set
            {
                mInput = value;
            }
        }

        public override Font Font
        {
            get
            {
                return _font;
            }
            set
            {
                _font = value;
            }
        }

        public override Brush Brush
        {
            get
            {
                return _Brush;
            }

            set
            {
                _Brush = value;
            }
        }

        public override ContextMenuStrip ContextMenuStrip
        {
            get
            {
                return _ContextMenuStrip;
            }

            set
            {
                _ContextMenuStrip = value;
            }
        }

        #endregion Properties

        #region Variables
        private string mName;
        private string mText;
        private Input mInput;
        private Font _font = null;
        private Brush _Brush = null;
        private ContextMenuStrip _ContextMenuStrip = null;
        #endregion Variables

        #region Constructor
        public InputItem( string Name )
        {
            InitData( Name, Name );
        }
        public InputItem( string Name, string Path )
        {
            InitData( Name, Path );
        }
        #endregion Constructor

        #region Methods
        private void InitData( string Name, string Path )
        {
            mName = Name;
            // Set through the base property because its backing field is private to BaseItem.
            this.Path = Path;
            mInput = null;
            mText = string.Empty;
        }
        #endregion Methods
    }
}
