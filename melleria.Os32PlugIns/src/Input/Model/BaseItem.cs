/*
 * Holds the shared data of a node in the input tree: a display text, a path string, a parent link
 * and three status images. Each derived type supplies its own name, font, brush and context menu.
 * The fields below start as null or empty, so a new item has no icons, no parent, and empty text
 * and path until a caller fills them in.
 */
using System.Windows.Forms;
using System.Drawing;

namespace melleria.Os32PlugIns.Input.Model
{
    public abstract class BaseItem
    {
        #region Properties
        /// <summary>
        /// Abstract, so each derived type chooses where the name is stored.
        /// </summary>
        public abstract string Name
        {
            get;
            set;
        }

        public Image SerialIcon
        {
            get
            {
                return mSerialIcon;
            }
            set
            {
                mSerialIcon = value;
            }
        }

        public Image BusIcon
        {
            get
            {
                return mBusIcon;
            }
            set
            {
                mBusIcon = value;
            }
        }

        public Image ExternalIcon
        {
            get
            {
                return mExternalIcon;
            }
            set
            {
                mExternalIcon = value;
            }
        }

        public string Path
        {
            get
            {
                return mPath;
            }
            set
            {
                mPath = value;
            }
        }

        /// <summary>
        /// Null for a top-level item. The property only stores the reference and keeps no list of
        /// children in step with it.
        /// </summary>
        public BaseItem Parent
        {
            get
            {
                return mParent;
            }
            set
            {
                mParent = value;
            }
        }

        public string Text
        {
            get
            {
                return mText;
            }
            set
            {
                mText = value;
            }
        }

        public abstract Font Font
        {
            get;
            set;
        }

        public abstract Brush Brush
        {
            get;
            set;
        }

        public abstract ContextMenuStrip ContextMenuStrip
        {
            get;
            set;
        }
        #endregion Properties

        #region Variable
        private Image mSerialIcon = null;
        private Image mBusIcon = null;
        private Image mExternalIcon = null;
        private string mPath = string.Empty;
        private BaseItem mParent = null;
        private string mText = string.Empty;
        #endregion Variable

        #region Constructor
        /// <summary>
        /// Protected, so only derived types can create an item.
        /// </summary>
        protected BaseItem()
        {
        }
        #endregion Constructor
    }
}
