/*
 * Tree rows for the output view. BaseItem holds the row data every node shares (icon, path,
 * parent, text) and leaves name, on-state, font and brush to subclasses. OutputItem fills those in
 * and wraps one Output, so that IsOn reads the current state of that output. OutputsModel creates
 * one OutputItem per used Output, then sets Output and, when images exist, Icon.
 */
using System;
using System.Drawing;
using melleria.Os32PlugIns.UnitInfo;

namespace melleria.Os32PlugIns.Output.Model
{
    public abstract class BaseItem
    {
        #region Properties
        public Image Icon
        {
            get
            {
                return mIcon;
            }
            set
            {
                mIcon = value;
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
        /// OutputsModel hands this to GetPath when it reports a changed node; items built by
        /// OutputsModel.GetChildren leave it null.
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

        public abstract string Name { get; set; }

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

        /// <summary>
        /// Read-only here; each subclass decides where the on-state comes from.
        /// </summary>
        public abstract bool IsOn
        {
            get;
        }

        public abstract Font Font { get; set; }

        public abstract Brush Brush { get; set; }
        #endregion
        #region Fields
        private Image mIcon = null;
        private string mPath = string.Empty;
        private BaseItem mParent = null;
        private string mText = String.Empty;
        #endregion
        protected BaseItem() { }
    }

    public class OutputItem : BaseItem
    {
        private string mName;
        private Output mOutput;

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

        public Output Output
        {
            get
            {
                return mOutput;
            }
            set
            {
                mOutput = value;
            }
        }

        /// <summary>
        /// Reads straight through to the wrapped Output, so Output must be set before this is read;
        /// InitData leaves it null, and a read then throws NullReferenceException.
        /// </summary>
        public override bool IsOn
        {
            get
            {
                return mOutput.IsOn;
            }
        }

        /// <summary>
        /// With one argument the name also serves as the path.
        /// </summary>
        public OutputItem(string Name)
        {
            InitData(Name, Name);
        }

        public OutputItem(string Name, string Path)
        {
            InitData(Name, Path);
        }

        /// <summary>
        /// Both constructors end here, so every new item starts with no Output attached.
        /// </summary>
        private void InitData(string Name, string Path)
        {
            this.Name = Name;
            this.Path = Path;
            this.Output = null;
        }
        private Font _font = null;
        private Brush _Brush = null;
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
    }
}
