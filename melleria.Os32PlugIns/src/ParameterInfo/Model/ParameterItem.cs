/*
 * Wraps one device Parameter as a tree node. It gives a numeric text box the input limits worked
 * out from that parameter, formats the parameter's raw integer as a decimal string, and owns a
 * context menu that queues read and transmit operations on a scheduler. Assigning Parameter
 * subscribes to its value and status events, names the menu entries, recomputes limits and picks
 * the display brush; later changes raise ItemChanged so the view can redraw. Edited text goes
 * through Parameter.TakeValue and is then reloaded from the parameter. Safety messages enable or
 * disable the menu according to the stored safety flag and the unit state.
 */
using System;
using System.Collections.Generic;
using Aga.Controls.Tree;
using Aga.Controls.Tree.NodeControls;

using System.Drawing;
using System.Windows.Forms;
using melleria.Os32PlugIns.ParameterInfo.Model;

namespace melleria.Os32PlugIns.ParameterInfo.Model
{
    /// <summary>
    /// ParameterItem Model . INumericTextBoxParameter ..
    /// </summary>
    public class ParameterItem : BaseItem, INumericTextBoxParameter, IDisposable
    {
        /// <summary>
        /// Name des Elements ..
        /// </summary>
        private string mName;
        /// <summary>
        /// der angezeigte Wert ..
        /// </summary>
        private string mValue = string.Empty;

        /// <summary>
        /// maximal mögliche Stellen vor dem Komma ..
        /// </summary>
        private int mMaxWholeDigits;
        /// <summary>
        /// maximal mögliche Stellen nach dem Komma ..
        /// </summary>
        private int mMaxDecimalPlaces;
        /// <summary>
        /// PositivValue ?? ..
        /// </summary>
        private bool mAllowNegative;
        /// <summary>
        /// Dezimal-Char ..
        /// </summary>
        private char mDecimalPoint;
        /// <summary>
        /// Negative-Char ..
        /// </summary>
        private char mNegativeSign;

        /// <summary>
        /// Lower input bound in display units, i.e. the raw minimum already divided by 10 once per
        /// decimal place in UpdateSettings.
        /// </summary>
        private double mRangeMin;

        /// <summary>
        /// Upper input bound in display units, scaled the same way as mRangeMin.
        /// </summary>
        private double mRangeMax;

        /// <summary>
        /// Public counter set through KeyEvent; the Value setter and InitData put it back to 0.
        /// </summary>
        private int mKeyEvent;

        /// <summary>
        /// Parameter   ..
        /// </summary>
        private Parameter mParameter;


        /// <summary>
        /// das Scheduler ..
        /// </summary>
        ISchedulerInPut mScheduler;


        #region .mItem Members

        /// <summary>
        /// gibt oder nimmt den Namen ..
        /// </summary>
        public override string Name
        {
            get { return mName; }
            set { mName = value; }
        }


        /// <summary>
        /// gibt oder nimmt der Wert ..
        /// </summary>
        public override string Value
        {
            get { return mValue; }
            set
            {
                // With no Parameter assigned, the assignment is ignored and mValue keeps its old
                // text.
                if (mParameter != null)
                {
                    /// der Wert kann min oder max über- oder unterschritten .. 
                    /// Folgerung: ich kann erst beim Am-Focus-verlassen bestimmen 
                    /// welcher Wert denn wirklich übernommen wird ..

                    if (mParameter.TakeValue(value))
                    {
                        // An accepted value switches the transmit entry back on, even if
                        // EnableParameterChanging turned it off earlier.
                        transmitActivateAndReadBackToolStripMenuItem.Enabled = true;

                        OnItemChanged(null);
                    }
                    else
                    {
                        /// message for user ..
                        OnUserMessageBox(@"The value of the parameter is outside of the range of values. Please try again ... ",
                                            @"Incorrect parameter value ..", MessageBoxButtons.OK);
                        
                    }

                    // Runs on accept and on reject alike, so after a rejected entry the shown text
                    // falls back to what the parameter holds, not what the user typed.
                    mValue = mParameter.ValueAsString;

                    // KeyEvent is cleared after every handled assignment, whether the value was
                    // taken or not.
                    mKeyEvent = 0;

                }
            }
        }

        #endregion
        #region Members for INumericTextBoxParameter
        /// <summary>
        /// gibt maximal mögliche Stellen vor dem Komma ..
        /// </summary>
        public int MaxWholeDigits
        {
            get { return mMaxWholeDigits; }
        }
        /// <summary>
        /// gibt maximal mögliche Stellen nach dem Komma ..
        /// </summary>
        public int MaxDecimalPlaces
        {
            get { return mMaxDecimalPlaces; }
        }
        /// <summary>
        /// gibt ??  ..
        /// </summary>
        public bool AllowNegative
        {
            get { return mAllowNegative; }
        }
        /// <summary>
        /// gibt Dezimal-Char  ..
        /// </summary>
        public char DecimalPoint
        {
            get { return mDecimalPoint; }
        }
        /// <summary>
        /// gibt Negativ-Char  ..
        /// </summary>
        public char NegativeSign
        {
            get { return mNegativeSign; }
        }
        #endregion

        /// <summary>
        /// Smallest value the text box may accept, in display units (for example raw -12345 with 2
        /// decimals gives -123.45).
        /// </summary>
        public double RangeMin
        {
            get { return mRangeMin; }
        }
        public double RangeMax
        {
            get { return mRangeMax; }
        }

        /// <summary>
        /// KeyEvent
        /// </summary>
        public int KeyEvent
        {
            set { mKeyEvent = value; }
            get { return mKeyEvent; }
        }




        /// <summary>
        /// True clears the item brush; false marks the item with the red "changed" brush until a
        /// value or status event picks the brush again.
        /// </summary>
        public void SetConsistent(bool IsConsistent)
        {
            if (IsConsistent)
                _Brush = null;
            else
                _Brush = _BrushIsChanged;
        }


        /// <summary>
        /// gibt oder nimmt die Parameter ..
        /// </summary>
        public Parameter Parameter
        {
            get { return mParameter; }
            set 
            {
                // The order of the following steps matters: events first, then menu texts, then
                // UpdateSettings (limits and formatted text), then Update, which sets the brush
                // and overwrites mValue with ValueAsString.
                mParameter = value;

                /// Wert geändert ..
                mParameter.ValueChanged += new EventHandler(mParameter_ValueChanged);
                mParameter.ParameterStatusChanged += new EventHandler(mParameter_ParameterStatusChanged);

                /// setzt die MenuNames ..
                SetMenuNames();

                UpdateSettings();

                Update();
            }
        }

        /// <summary>
        /// Every value change on the parameter refreshes the text, drops the status colour and asks
        /// the view to redraw.
        /// </summary>
        private void mParameter_ValueChanged(object sender, EventArgs e)
        {
            mValue = mParameter.ValueAsString;
            _Brush = null;

            OnItemChanged(null);
        }

        /// <summary>
        /// Maps the parameter status to a brush: changed is red, transmitted is orange, activated
        /// is green, and any other status has no item brush. It also reloads the text and shows the
        /// status name as the test entry's tooltip.
        /// </summary>
        private void Update()
        {
            switch (mParameter.ParameterStatus)
            {
                case Parameter.eParameterStatus.cIS_CHANGED:
                    _Brush = _BrushIsChanged;
                    break;
                case Parameter.eParameterStatus.cIS_TRANSMITED:
                    _Brush = _BrushIsBuffered;
                    break;
                case Parameter.eParameterStatus.cIS_ACTIVATED:
                    _Brush = _BrushIsActivated;
                    break;
                default:
                    _Brush = null;
                    break;
            }


            mValue = mParameter.ValueAsString;

            testToolStripMenuItem.ToolTipText = mParameter.ParameterStatus.ToString();

            
        }

        /// <summary>
        /// A status change recolours the item first and only then raises ItemChanged, so the redraw
        /// already sees the new brush.
        /// </summary>
        private void mParameter_ParameterStatusChanged(object sender, EventArgs e)
        {
            Update();
            OnItemChanged(null);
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
       
        /// <summary>
        /// Alle möglichen Brushs ..
        /// </summary>
        private Brush _BrushIsConsistent = Brushes.DarkViolet;
        /// <summary>
        /// Each brush below stands for one parameter state; Update, SetConsistent and
        /// TransmitActivateAndReadBack choose among them by assigning _Brush.
        /// </summary>
        private Brush _BrushIsReaded = Brushes.Black;
        private Brush _BrushIsChanged = Brushes.Red;
        private Brush _BrushIsBuffered = Brushes.Orange;
        private Brush _BrushIsActivated = Brushes.Green;


        /// <summary>
        /// Holds at least the read entry, built in InitToolStripMenu; safety state may disable the
        /// whole strip.
        /// </summary>
        public override ContextMenuStrip ContextMenuStrip
        {
            get { return _ContextMenuStrip; }
        }
        /// <summary>
        /// Das ContextMenuStripe pro Item ..
        /// </summary>
        private ContextMenuStrip _ContextMenuStrip = new ContextMenuStrip();

        /// <summary>
        /// interne Klasse für das Ansteuern der Daten ..
        /// </summary>
        private ParameterListModel _Model = null;
        /// <summary>
        /// The list model passed to the constructor; OnUserMessageBox uses its UserMessageBox
        /// callback.
        /// </summary>
        public ParameterListModel Model
        {
            get { return _Model; }
        }

        /// <summary>
        /// Scheduler ..
        /// </summary>
        public ISchedulerInPut Scheduler
        {
            // Read and transmit clicks queue work only while a scheduler is set; with null they do
            // nothing.
            get { return mScheduler; }
            set { mScheduler = value; }
        }



        /// <summary>
        /// Guards Dispose(bool) so the menu objects are released only once.
        /// </summary>
        bool _disposed = false;

        /// <summary>
        /// hier müssen sinnvollerweise Klassen disposed werden ..
        /// </summary>
        private ToolStripMenuItem readToolStripMenuItem = new ToolStripMenuItem();
        private ToolStripMenuItem transmitActivateAndReadBackToolStripMenuItem = new ToolStripMenuItem();

        private ToolStripMenuItem testToolStripMenuItem = new ToolStripMenuItem();


        /// <summary>
        /// Constructor ..
        /// </summary>
        /// <param name="Name"></param>
        public ParameterItem(string Name, BaseItem Parent, ParameterListModel Model)
        {
            // The item starts without a Parameter, so the limits come from the defaults branch of
            // UpdateSettings until Parameter is assigned.
            InitData(Name, Parent, Model);
        }

        /// <summary>
        /// Stays false until UpdateIsSafety(true); while false, every safety message enables the
        /// menu.
        /// </summary>
        bool _IsSafety = false;

        /// <summary>
        /// Initialisierung der internen Strukturen ..
        /// </summary>
        /// <param name="Name"></param>
        /// <param name="Parent"></param>
        private void InitData(string Name, BaseItem Parent, ParameterListModel Model)
        {
            mName = Name;
            this.Parent = Parent;
            mParameter = null;
            mKeyEvent = 0;

            mScheduler = null;

            _Model = Model;

            /// **********************************
            /// Menu für das ContextMenu ..

            InitToolStripMenu();

            // Needs to run after InitToolStripMenu only by convention; it sets the culture's
            // separator characters and the default limits, since mParameter is still null here.
            UpdateSettings();

        }


        #region IDisposable ..

        public void Dispose()
        {
            // The standard dispose pattern: true means managed menu objects are released too.
            Dispose(true);

            GC.SuppressFinalize(this);
        }


        /// <summary>
        /// der eigentliche Dispose-Aufruf ..
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            // A second Dispose call is a no-op once this flag is set.
            if (!_disposed)
            {
                if (disposing)
                {
                    // Dispose managed resources.
                    readToolStripMenuItem.Dispose();
                    transmitActivateAndReadBackToolStripMenuItem.Dispose();
                    testToolStripMenuItem.Dispose();
                    _ContextMenuStrip.Dispose();
                }
                _disposed = true;
            }
        }

        #endregion


        /// <summary>
        /// Updatet die Zustände für die Darstellung ..
        /// </summary>
        private void UpdateSettings()
        {
            /// gibt Dezimalzeichen ..
            System.Globalization.NumberFormatInfo ni = System.Globalization.NumberFormatInfo.CurrentInfo;
            // Only the first character of the current culture's separator is used, for example ','
            // for German and '.' for English cultures.
            mDecimalPoint = ni.NumberDecimalSeparator[0];
            mNegativeSign = ni.NegativeSign[0];


            /// Range - Min-Max ..
            if (mParameter != null)
            {
                /// ............................

                int Digits = mParameter.Zeichen;
                // The low nibble of Stellen is the total digit count and the high nibble is a sign
                // flag; for example Stellen 0x15 gives 5 digits with sign allowed.
                int WholeDigitsAll = mParameter.Stellen & 0x0F;
                int EnableSign = mParameter.Stellen & 0xF0; 

                // Whole digits are the total minus the decimals: with Stellen 0x15 and Zeichen 2
                // this gives 3 whole digits and 2 decimal places.
                mMaxWholeDigits = WholeDigitsAll - Digits;
                mMaxDecimalPlaces = Digits;
                // Any nonzero high nibble allows a minus sign; its exact value is not checked.
                if (EnableSign > 0)
                    mAllowNegative = true;
                else
                    mAllowNegative = false;

                // The raw integer limits are turned into display numbers with the same number of
                // decimals as the value.
                mRangeMin = GetDoubleFromInt(mParameter.Minimum, Digits);
                mRangeMax = GetDoubleFromInt(mParameter.Maximum, Digits);

                // Depends on mDecimalPoint set above; Update later replaces this text with
                // ValueAsString when called from the Parameter setter.
                mValue = GetValueString(mParameter);
            }
            else
            {
                // Defaults while no parameter is assigned: integers only, no sign entry, bounds
                // ±999999999.
                mMaxWholeDigits = 10;
                mMaxDecimalPlaces = 0;
                mAllowNegative = false;

                mRangeMin = -999999999;
                mRangeMax = 999999999;
            }
            


        }

        /// <summary>
        /// Wandelt ein SourceInt (vom Parameter genommen) in einen Double 
        /// nach Modulierung um ..
        /// </summary>
        /// <param name="Source"></param>
        /// <returns></returns>
        private double GetDoubleFromInt(int Source, int modul)
        {
            // Divides Source by 10 once per decimal place, so 12345 with modul 2 becomes 123.45 as
            // a double.
            double rValue = 0;

            // The place count is clamped to 0..9, so a negative count returns Source unchanged and
            // 12 is treated as 9.
            if (modul < 0)
                modul = 0;
            if (modul > 9)
                modul = 9;

            rValue = Source;
            while (modul > 0)
            {
                rValue /= 10;
                modul--;
            }

            return rValue;
        }

        /// <summary>
        /// Strange stuff
        /// </summary>
        /// <param name="Source"></param>
        /// <returns></returns>
        private string GetValueString(Parameter Source)
        {
            // Builds a decimal string from the raw integer by inserting the culture's separator so
            // that Zeichen digits follow it. Cases where Zeichen is 0 or exceeds the digit count
            // fall back to the plain integer.
            string rV = string.Empty;

            /// check ..
            if (Source == null)
                return rV;

            int CheckValue  = Source.Value;

            int zeichen = Source.Zeichen;
            int stellen = Source.Stellen & 0x0F;
            int checkValue = CheckValue;

            // Falls back to the plain integer, for example Stellen 2 and Zeichen 3 with value 5
            // gives "5".
            if (stellen < zeichen)
            {
                rV = checkValue.ToString();
            }
            else if (zeichen == 0)
            {
                rV = checkValue.ToString();
            }
            else
            {
                string str = checkValue.ToString();

                // A leading minus takes one character of the string, so the expected length grows
                // by one for negative values.
                if (checkValue < 0) stellen++;

                // Number of characters in front of the separator when the string already has full
                // length; for example 5 digits and 2 decimals gives index 3.
                int index = stellen - zeichen;

                // Shorter strings may need leading zeros before or after the separator, so the
                // sign is split off first and put back in front of the result.
                if (str.Length < stellen)
                {
                    string sign = string.Empty;
                    if (checkValue < 0)
                    {
                        sign = str.Substring(0, 1);
                        str = str.Substring(1);
                    }

                    int pos = zeichen - str.Length;
                    // More decimals than digits: for example Zeichen 3 and value 5 gives pos 2 and
                    // the text "0.005"; value -5 with Zeichen 2 gives "-0.05".
                    if (pos > 0)
                    {
                        rV = sign + "0" + mDecimalPoint.ToString();
                        while (pos > 0)
                        {
                            rV += "0";
                            pos--;
                        }
                        rV += str;
                    }
                    else if (pos == 0)
                    {
                        // Digit count equals the decimals, for example Zeichen 3 and value 123
                        // gives "0.123".
                        rV = sign + "0" + mDecimalPoint.ToString() + str;
                    }
                    else // negative ..
                    {
                        // More digits than decimals but fewer than Stellen: for example Stellen 5,
                        // Zeichen 2 and value 1234 give pos 2 and "12.34".
                        pos = -pos;
                        rV = sign;
                        rV += str.Substring(0, pos);
                        rV += mDecimalPoint.ToString();
                        rV += str.Substring(pos);
                    }
                }
                else
                {
                    // Full-length string: for example Stellen 5, Zeichen 2 and value 12345 give
                    // "123.45"; -12345 gives index 4 and "-123.45".
                    rV = str.Substring(0, index);
                    rV += mDecimalPoint.ToString();
                    rV += str.Substring(index);
                }

            }

            return rV;
        }


        #region Members for ContextMenu ..
        /// <summary>
        /// ContextMenu für die Einträge ..
        /// </summary>
        private void InitToolStripMenu()
        {
            // All three entries are built and get click handlers, but only the read entry is added
            // to the strip below.
            InitreadToolStripMenu();
            InittransmitActivateAndReadBackToolStripMenu();
            InittestToolStripMenu();

            _ContextMenuStrip.Items.AddRange(new ToolStripItem[] {
                readToolStripMenuItem
            });

            _ContextMenuStrip.Name = "contextMenuStripParameter";
            _ContextMenuStrip.Size = new System.Drawing.Size(191, 76);

            // The handler below is empty, so this subscription has no effect on the menu.
            _ContextMenuStrip.VisibleChanged +=new EventHandler(_ContextMenuStrip_VisibleChanged);
        }

        /// <summary>
        /// ReadToolStripItem ..
        /// </summary>
        void InitreadToolStripMenu()
        {
            // Images come from the resources of the Os32ParameterInterface view type, looked up by
            // the toolbar image key.
            System.ComponentModel.ComponentResourceManager resources = new
                System.ComponentModel.ComponentResourceManager(typeof(Os32ParameterInterface));

            readToolStripMenuItem.Name = "readToolStripMenuItem";
            readToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            readToolStripMenuItem.Text = "Read";
            readToolStripMenuItem.ToolTipText = "Read the parameter for the unit  ...";
            readToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemReadAll.Image")));
            readToolStripMenuItem.Click += new System.EventHandler(readToolStripMenuItem_Click);
        }
        /// <summary>
        /// Lesen des Parameters ..
        /// </summary>
        void readToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Queues a read instead of running it here; without a parameter or scheduler the click
            // is ignored.
            if (mParameter != null)
            {
                if (mScheduler != null)
                {
                    string txtStart = "Start read parameter >" + mParameter.Text + "<. Please wait ...";
                    string txtReady = "Start read parameter is finished.";
                    string txtError = "ERROR: Read failed.";
                    // The Operation carries the parameter name, ReadValue as its work method and
                    // the three status texts the scheduler can show.
                    Operation Active = new Operation(mParameter.Name, ReadValue,
                            txtStart, txtReady, txtError);

                    mScheduler.Add(Active);
                }
            }
        }

        /// <summary>
        /// Work method run by the scheduler: it reads the parameter, waits 500 ms, and only for a
        /// positive result copies the new text into mValue. The Read result is passed back
        /// unchanged.
        /// </summary>
        private int ReadValue()
        {
            int rv = mParameter.Read();
            System.Threading.Thread.Sleep(500);
            if (rv > 0)
            {
                mValue = mParameter.ValueAsString;
            }

            return rv;
        }


        /// <summary>
        /// TransmitToolStripItem ..
        /// </summary>
        void InittransmitActivateAndReadBackToolStripMenu()
        {
            System.ComponentModel.ComponentResourceManager resources = new
                System.ComponentModel.ComponentResourceManager(typeof(Os32ParameterInterface));

            // The entry keeps its own click handler and tooltip even though InitToolStripMenu does
            // not place it in the strip.
            transmitActivateAndReadBackToolStripMenuItem.Name = "transmitAndActivateToolStripMenuItem";

            transmitActivateAndReadBackToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemTransmitAll.Image")));
            transmitActivateAndReadBackToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            transmitActivateAndReadBackToolStripMenuItem.Text = "Transmit";
            transmitActivateAndReadBackToolStripMenuItem.Click += new System.EventHandler(transmitActivateAndReadBackToolStripMenu_Click);
            transmitActivateAndReadBackToolStripMenuItem.ToolTipText = "Tranmit and activate the parameter ..";

            // Starts enabled; EnableParameterChanging and the Value setter switch it later.
            transmitActivateAndReadBackToolStripMenuItem.Enabled = true;
        }
        /// <summary>
        /// transmit-Beschreiben der Parameter ..
        /// </summary>
        void transmitActivateAndReadBackToolStripMenu_Click(object sender, EventArgs e)
        {
            // Queues a write-and-activate; as with read, a missing parameter or scheduler makes
            // the click a no-op.
            if (mParameter != null)
            {
                if (mScheduler != null)
                {
                    string txtStart = "Start: transmit and activate the parameter >" + mParameter.Text + "<. Please wait ...";
                    string txtReady = "Ready: transmit and activate of the parameter >" + mParameter.Text + "< is finished.";
                    string txtError = "ERROR: transmit and activate of the parameter >" + mParameter.Text + "<  failed.";
                    Operation Active = new Operation(mParameter.Name, TransmitActivateAndReadBack,
                            txtStart, txtReady, txtError);

                    mScheduler.Add(Active);
                }
            }
        }
        /// <summary>
        /// Transmit und Activate; das Lesen erledigt der Benutzer mit "Read" ..
        /// </summary>
        /// <returns></returns>
        private int TransmitActivateAndReadBack()
        {
            // A negative result from WriteAndActivate returns at once, leaving brush and view
            // unchanged.
            int rv = mParameter.WriteAndActivate();
            if (rv < 0)
                return rv;

            /// Update the ParameterStatus ..
            _Brush = _BrushIsBuffered;

            // A non-negative result marks the item orange (transmitted) and asks the view to
            // redraw; a later status event can replace the colour through Update.
            OnItemChanged(null);
            return rv;
        }



        /// <summary>
        /// TestToolStripItem ..
        /// </summary>
        void InittestToolStripMenu()
        {
            System.ComponentModel.ComponentResourceManager resources = new
                System.ComponentModel.ComponentResourceManager(typeof(Os32ParameterInterface));

            testToolStripMenuItem.Name = "testToolStripMenuItem";
            testToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            testToolStripMenuItem.Text = "Development: Test";
            testToolStripMenuItem.ToolTipText = "Develpoment only: Test function.";
            // Hidden entry whose tooltip Update fills with the status name; its click calls
            // ReadBack.
            testToolStripMenuItem.Visible = false;
            testToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonDevelpment.Image")));
            testToolStripMenuItem.Click += new System.EventHandler(testToolStripMenuItem_Click);
        }
        /// <summary>
        /// ReadBack des Parameters ..
        /// </summary>
        void testToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (mParameter != null)
            {
                mParameter.ReadBack();
            }
        }




        /// <summary>
        /// Setzt die EintragsNamen ..
        /// </summary>
        private void SetMenuNames()
        {
            // Entry texts carry the parameter name, for example "Read >Name<", and fall back to
            // plain "Read" and "Transmit" without a parameter.
            if (mParameter != null)
            {
                string FullName = mParameter.Name;
                readToolStripMenuItem.Text = "Read >" + mParameter.Name + "<";
                transmitActivateAndReadBackToolStripMenuItem.Text = "Transmit >" + mParameter.Name + "<";
            }
            else
            {
                readToolStripMenuItem.Text = "Read";
                transmitActivateAndReadBackToolStripMenuItem.Text = "Transmit";
            }
        }


        private void _ContextMenuStrip_VisibleChanged(object sender, EventArgs e)
        {
        }

        #endregion



        #region Test-Daten ..
        /// <summary>
        /// das aktuell sichtbare Event ..
        /// </summary>
        public event EventHandler ItemChanged;

        /// <summary>
        /// Every caller in this class passes null as the event arguments.
        /// </summary>
        private void OnItemChanged(EventArgs e)
        {
            if (ItemChanged != null)
                ItemChanged(this, e);
        }

        /// <summary>
        /// erzeugen der TreeModelEventArgs ..
        /// </summary>
        /// <returns></returns>
        private TreeModelEventArgs GetTreeModelEventArgs()
        {
            // Builds arguments for the root tree path with no child objects.
            TreePath tp = new TreePath();
            TreeModelEventArgs mytargs = new TreeModelEventArgs(tp, null);

            return mytargs;
        }
        #endregion


        #region Members for ISafetyUnit ..
        /// <summary>
        /// Empfangs- und Auswertefunkition für die Safety-Unit ..
        /// </summary>
        /// <param name="Msg"></param>
        public void UpdateUnitSafetyInformation(SafetyUnitInformationMessage Msg)
        {
            /// sicherlich nicht erforderlich, da die Liste der Parameter
            /// vom Benutzer geladen wurde und daher bereits korrekt vorliegt
            /// und da das "MainLayout" vom Benutzer "Safety-Kompatibel" gehalten wird
            /// gibt es hier auch keine Anzeige ..

            string SafeHeadLine = Msg.HeadLine;
            string SafeDescription = Msg.Description;
            string SafeAdditionalInfos = Msg.AdditionalInfos;
            /// ******************************


            if (_IsSafety)
            {
                /// Änderung ist nur im Zustand StateProgramming erlaubt ..
                if (Msg.State == eSafetyUnitStates.StateProgramming)
                {
                    // Safety items may only be edited while the unit reports StateProgramming;
                    // every other state locks the menu.
                    EnableParameterChanging(true);
                }
                else
                {
                    EnableParameterChanging(false);
                }
            }
            else
            {
                // Items not flagged as safety are unlocked on every message, whatever the unit
                // state.
                EnableParameterChanging(true);
            }
        }

        /// <summary>
        /// SetFunction ..
        /// 
        /// extrem trickreich ..
        /// </summary>
        /// <param name="Enable"></param>
        private void EnableParameterChanging(bool Enable)
        {
            // Disabling the strip blocks the whole menu; the read entry is also hidden, while the
            // transmit entry is only disabled.
            _ContextMenuStrip.Enabled = Enable;

            readToolStripMenuItem.Visible = Enable;
            readToolStripMenuItem.Enabled = Enable;

            transmitActivateAndReadBackToolStripMenuItem.Enabled = Enable;
        }

        /// <summary>
        /// gebe State
        /// </summary>
        /// <returns></returns>
        public bool IsSafety
        {
            get { return _IsSafety; }
        }

        /// <summary>
        /// save value for setting..
        /// </summary>
        /// <param name="IsSafety"></param>
        public void UpdateIsSafety(bool IsSafety)
        {
            // Only stores the flag; it takes effect with the next UpdateUnitSafetyInformation
            // call.
            _IsSafety = IsSafety;
        }
        #endregion

        /// <summary>
        /// Passes the message to the model's UserMessageBox callback; with no model or no callback
        /// the message is dropped silently.
        /// </summary>
        private void OnUserMessageBox(string msg, string caption, MessageBoxButtons buttons)
        {
            if (_Model == null)
                return;

            if (_Model.UserMessageBox == null)
                return;

            _Model.UserMessageBox(msg, caption, buttons);
        }

    }
}
