/*
 * Prints the parameter menus and unit information of a FileEntry's Os32 data through a
 * PrintDocument. Print and PrintPreview show a dialog and, on OK, start a BackgroundWorker that
 * calls PrintDocument.Print. BeginPrint measures every menu with the Control's font and queues it
 * in _MenuPrintList. Each PrintPage call draws a header with the unit and date. The first page
 * also draws the unit table and a heading, then draws as many queued menus as fit, removing them
 * from the queue, and asks for another page while any remain. PrintFileEntry and Control must both
 * be set before printing, because the callbacks read them directly.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Drawing;

namespace melleria.Os32PlugIns.Tools.Printing
{
    /// <summary>
    /// The page queue, page counter and date live in instance fields shared by the BeginPrint and
    /// PrintPage callbacks of one job. The IsBusy checks keep a second worker run from starting
    /// while one is in progress.
    /// </summary>
    public class Os32BGPrinter: IDisposable
    {
    #region public Properties
        /// <summary>
        /// BeginPrint and PrintPage read ParameterListe and UnitInfos from this entry's Os32Data.
        /// </summary>
        public melleria.Os32PlugIns.ParameterFile.FileEntry PrintFileEntry
        {
            get { return _FileEntry; }
            set { _FileEntry = value; }
        }
        /// <summary>
        /// Provides the font for all printed text and the Graphics used to measure menus in
        /// CalculateParameterSize.
        /// </summary>
        public Control Control
        {
            get { return _Control; }
            set { _Control = value; }
        }
    #endregion
    #region public methodes
        /// <summary>
        /// Shows the preview dialog, which renders the document itself; when it closes with OK, the
        /// document is printed again on the background worker. A plain print controller (no status
        /// window) replaces the one an earlier print left on the document. Nothing is done while
        /// the worker still prints, as both would lay out the same document.
        /// </summary>
        public void PrintPreview()
        {
            if (_Worker.IsBusy) return;
            _PrintDocument.PrintController = new StandardPrintController();
            _PrintPreviewDialog.Document = _PrintDocument;
            // Showing the preview runs BeginPrint and PrintPage on this thread to render the
            // pages. Because BeginPrint rebuilds the queue and resets the page counter, the
            // worker's later print starts from page one again.
            if (_PrintPreviewDialog.ShowDialog() == DialogResult.OK)
            {
                // BackgroundWorker throws if it is started while busy; the IsBusy check at the top
                // prevents that.
                RunWorkerAsync();
            }
        }

        /// <summary>
        /// The print job runs on the background worker. Nothing is done while the worker still
        /// prints an earlier job.
        /// </summary>
        public void Print()
        {
            if (_Worker.IsBusy) return;
            // Attaching the document lets the dialog store the chosen printer and its settings in
            // the document's PrinterSettings, which the worker's print then uses.
            _PrintDialog.Document = _PrintDocument;
            if(_PrintDialog.ShowDialog() == DialogResult.OK)
            {
                    RunWorkerAsync();
             }
        }
    #endregion
    #region Callback Print Methodes
        /// <summary>
        /// Runs once per job, before the first page. Each menu gets one queue entry holding its
        /// precomputed line and block sizes, in the order of menues.Children.Values.
        /// </summary>
        private void _PrintDocument_BeginPrint(object sender, PrintEventArgs e)
        {
            _MenuPrintList.Clear();
            //==================================================
            //calculate and prepare all parameter pages for print
            //==================================================
            melleria.Os32PlugIns.ParameterInfo.ParameterListeBase ParameterListe = _FileEntry.Os32Data.ParameterListe;
            melleria.Os32PlugIns.ParameterInfo.Menuesbase menues = ParameterListe.Menues;

            foreach (melleria.Os32PlugIns.ParameterInfo.Menubase Menu in menues.Children.Values)
            {
                MenuPrintEntry NewMenu = new MenuPrintEntry();
                NewMenu.PrintSize = CalculateParameterSize(Menu);
                NewMenu.Menu = Menu;
                _MenuPrintList.Add(NewMenu);
            }

            // The date is captured once per job, so every page shows the same time stamp.
            // Resetting the counter to 0 makes the next PrintPage use the first-page layout.
            _Date = System.DateTime.Now.ToString();
            _Seite = 0;            
        }

        /// <summary>
        /// Draws one page per call and consumes menus from the front of _MenuPrintList. Returning
        /// with HasMorePages set makes PrintDocument call it again.
        /// </summary>
        private void _PrintDocument_PrintPage(object sender, PrintPageEventArgs e)
        {
            Graphics g = e.Graphics;
            Pen BlackPen = new Pen(Brushes.Black, 3);
            Pen BluePen = new Pen(Brushes.Blue, 3);
            Pen RedPen = new Pen(Brushes.Red, 3);

            Point PrintPoint = new Point();
            Size ParentSize = e.MarginBounds.Size;
            Size UnitSize = new Size();

            melleria.Os32PlugIns.UnitInfo.UnitInfosBase UnitInfo = _FileEntry.Os32Data.UnitInfos;
            //==================================================
            //print unit information, if exist
            //==================================================
            SizeF StringSize;
            // Draws the unit name and date in a 60-unit strip above the top margin, centered
            // vertically in it. For example, a text height of 20 gives Differenz (60-20)/2 = 20,
            // so the text sits at Top-40. Nothing is drawn when the text is 60 or taller.
            if (UnitInfo != null)
            {
                if(UnitInfo.Unit.Length >0)
                {
                    StringSize = g.MeasureString(UnitInfo.Unit, _Control.Font);
                }
                else
                {
                    // Measuring "Dummy" when there is no unit name still yields a font-based
                    // height, which keeps the date at the same vertical position.
                    StringSize = g.MeasureString("Dummy", _Control.Font);
                }
                if (StringSize.Height < 60)
                {
                    int Differenz = (int)((60 - StringSize.Height) / 2);

                    PrintPoint.Y = e.MarginBounds.Top-60+Differenz;
                    PrintPoint.X = e.MarginBounds.Left + 60;
                    g.DrawString(UnitInfo.Unit, _Control.Font, Brushes.Black, PrintPoint, StringFormat.GenericTypographic);

                    // The date starts 20 units to the right of the measured unit text.
                    PrintPoint.X += (int)(StringSize.Width + 20);
                    g.DrawString(_Date, _Control.Font, Brushes.Black, PrintPoint, StringFormat.GenericTypographic);

                }
            }
            // Line height comes from the first menu still waiting in the queue. It was measured
            // from the menu name with the Control's font.
            int LineHeight =_MenuPrintList[0].PrintSize.LineSize.Height;
            // Only the first page (_Seite is 0) draws the unit table and the "ParameterInfo"
            // heading before the menus.
            if (_Seite == 0)
            {
                //==================================================
                //print unit information, if exist
                //==================================================
                PrintPoint.X = 0;
                PrintPoint.Y = 0;
                if (UnitInfo != null)
                {
                    // PrintUnitInfo draws from the top margin and returns a height that pushes the
                    // heading below the table.
                    UnitSize = PrintUnitInfo(PrintPoint, e);
                }
                //==================================================
                //print parameter header
                //==================================================
                PrintPoint.X = e.MarginBounds.Left;
                // Places the heading six line heights below the top margin plus the unit table.
                // For example, with LineHeight 15 and table height 120, Top+60+120, plus 30, gives
                // Top+210.
                PrintPoint.Y = e.MarginBounds.Top + 2 * LineHeight + 2*LineHeight + UnitSize.Height;
                PrintPoint.Y += 2 * LineHeight;
                g.DrawString("ParameterInfo", _Control.Font, Brushes.Black, PrintPoint, StringFormat.GenericTypographic);
                PrintPoint.Y += LineHeight;
                //==================================================
                //print parameter pages
                //==================================================
                int MaxPrintHeight = e.MarginBounds.Top + e.MarginBounds.Height;
                int NextPrintHeight = 0;
                // At least one menu is drawn per page even if it is taller than the page. Each
                // pass moves down one line, draws the menu, advances by its block height and
                // removes it. The loop continues while the next menu's height still ends above the
                // bottom margin.
                do
                {
                    PrintPoint.Y += LineHeight;
                    PrintMenu(_MenuPrintList[0], PrintPoint, g);
                    PrintPoint.Y = PrintPoint.Y + _MenuPrintList[0].PrintSize.CompleteSize.Height;
                    _MenuPrintList.RemoveAt(0);
                    if(_MenuPrintList.Count == 0)
                    {
                        break;
                    }
                    NextPrintHeight = _MenuPrintList[0].PrintSize.CompleteSize.Height;
                }while(MaxPrintHeight > (PrintPoint.Y + NextPrintHeight));
            }
            else
            {
                PrintPoint.X = e.MarginBounds.Left;
                // UnitSize is still the empty Size here, so pages after the first start at the top
                // margin.
                PrintPoint.Y = e.MarginBounds.Top + UnitSize.Height;
                int MaxPrintHeight = e.MarginBounds.Top + e.MarginBounds.Height;
                int NextPrintHeight = 0;
                do
                {
                    PrintPoint.Y += LineHeight;
                    PrintMenu(_MenuPrintList[0], PrintPoint, g);
                    PrintPoint.Y = PrintPoint.Y + _MenuPrintList[0].PrintSize.CompleteSize.Height;
                    _MenuPrintList.RemoveAt(0);
                    if (_MenuPrintList.Count == 0)
                    {
                        break;
                    }
                    NextPrintHeight = _MenuPrintList[0].PrintSize.CompleteSize.Height;
                }while(MaxPrintHeight > (PrintPoint.Y + NextPrintHeight));
            }
            // Counted after drawing, so the first page shows number 1.
            _Seite++;

            PrintPoint.X = e.MarginBounds.Left;
            // The page number is placed 10 units below the bottom margin and right-aligned, ending
            // 10 units left of the right margin.
            PrintPoint.Y = e.MarginBounds.Top + e.MarginBounds.Height + 10;

            StringSize = g.MeasureString(_Seite.ToString(), _Control.Font);
            PrintPoint.X = e.MarginBounds.Left + e.MarginBounds.Width - (int)StringSize.Width - 10;
            g.DrawString(_Seite.ToString(), _Control.Font, Brushes.Black, PrintPoint, StringFormat.GenericTypographic);

            // Another page is requested only while menus remain in the queue.
            e.HasMorePages = (_MenuPrintList.Count > 0);
        }

        private void _PrintDocument_QueryPageSettings(object sender, QueryPageSettingsEventArgs e)
        {
        }
        private void _PrintDocument_EndPrint(object sender, PrintEventArgs e)
        {
        }
    #endregion
    #region private methodes
        /// <summary>
        /// Draws a "UnitInfo" heading, an empty line, and a two-column table of unit entry names
        /// and values from the top margin offset by StartPoint.Y. Locked entries are skipped both
        /// when measuring and when drawing. The returned height is the line count j times the row
        /// height, and the returned width is the full margin width. For example, a table with three
        /// drawn rows gives j = 5 and a height of five row heights.
        /// </summary>
        private Size PrintUnitInfo(Point StartPoint, PrintPageEventArgs e)
        {
            Graphics g = e.Graphics;
            SizeF StringSize = new SizeF();
            SizeF UnitSize = new SizeF();
            Size ParentSize = e.MarginBounds.Size;

            Size LargestStringSize = new Size();
            float FontHeight = 0;
            float FontWidth = 0;
            int j=0;

            Point PrintPoint = new Point();
            Size PrintSize = new Size();
            PrintSize.Height = e.MarginBounds.Height;
            PrintSize.Width = e.MarginBounds.Width;

            string FormatedOutput = string.Empty;
            //==================================================
            //print unit header
            //==================================================
            FormatedOutput = "UnitInfo";
            PrintPoint.X = e.MarginBounds.Left;
            PrintPoint.Y = e.MarginBounds.Top + StartPoint.Y;
            StringSize = g.MeasureString(FormatedOutput, _Control.Font, e.MarginBounds.Size, StringFormat.GenericTypographic);
            // Heading size, rounded up, sets the step for the heading and the empty line below it.
            LargestStringSize = GetSíze(StringSize);
            g.DrawString(FormatedOutput, _Control.Font, Brushes.Black, PrintPoint, StringFormat.GenericTypographic);
            j++;
            //==================================================
            //print user information
            //==================================================
            PrintPoint.Y += LargestStringSize.Height;
            // The empty string draws nothing visible but still counts as a line in j.
            FormatedOutput = "";
            g.DrawString(FormatedOutput, _Control.Font, Brushes.Black, PrintPoint, StringFormat.GenericTypographic);
            j++;
            //==================================================
            //calculate unit information
            //==================================================
            PrintPoint.Y += LargestStringSize.Height;

            melleria.Os32PlugIns.UnitInfo.UnitInfosBase UnitInfo = _FileEntry.Os32Data.UnitInfos;
            // The name column width and row height are taken from the widest and tallest unlocked
            // name.
            foreach (melleria.Os32PlugIns.UnitInfo.UnitInfoBase Info in UnitInfo.Children.Values)
            {
                if (Info.IsLocked) continue;
                string FormatedOutput1 = Info.Name;
                StringSize = g.MeasureString(FormatedOutput1, _Control.Font, e.MarginBounds.Size, StringFormat.GenericTypographic);
                if (FontHeight < StringSize.Height) FontHeight = StringSize.Height;
                if (FontWidth < StringSize.Width) FontWidth = StringSize.Width;
            }
            // Rounds the largest name size up to whole units; this size then sets both the value
            // column offset and the row step.
            LargestStringSize = GetSíze(new SizeF(FontWidth, FontHeight));
            //==================================================
            //print unit information
            //==================================================
            int x = PrintPoint.Y;
            melleria.Os32PlugIns.UnitInfo.UnitInfosBase Informationen;
            Informationen = _FileEntry.Os32Data.UnitInfos;
            foreach (melleria.Os32PlugIns.UnitInfo.UnitInfoBase Info in Informationen.Children.Values)
            {
                if (Info.IsLocked) continue;
                string FormatedOutput1 = Info.Name;
                Point PrintPoint1 = PrintPoint;
                // Values start 10 units to the right of the widest name.
                PrintPoint1.X += (LargestStringSize.Width + 10);

                // Entries named "Kunde" still widen the name column but are neither drawn nor
                // counted.
                if(Info.Name != "Kunde" )
                {
                    g.DrawString(Info.Name, _Control.Font, Brushes.Black, PrintPoint, StringFormat.GenericTypographic);
                    g.DrawString(Info.Value, _Control.Font, Brushes.Black, PrintPoint1, StringFormat.GenericTypographic);
                    PrintPoint.Y += LargestStringSize.Height;
                    j++;
                }
            }
            PrintSize.Height = j*(LargestStringSize.Height);
            return PrintSize;
        }

        /// <summary>
        /// Draws one menu block starting at StartPoint: the menu name, column headers one and a
        /// half lines lower, a horizontal rule, one row per parameter, and vertical separators.
        /// Each column is as wide as the widest of its header and its parameter texts, and columns
        /// are separated by 10-unit gaps.
        /// </summary>
        private void PrintMenu(MenuPrintEntry Data, Point StartPoint, Graphics g)
        {
            Point StringStartPoint = new Point();
            Point MeasurePoint = new Point();
            melleria.Os32PlugIns.ParameterInfo.Menubase Menu = Data.Menu;

            int LineHeight = Data.PrintSize.LineSize.Height;
            StringStartPoint = StartPoint;
            MeasurePoint = StartPoint;
            
            string FormatedString = Menu.Name;

            g.DrawString(FormatedString, _Control.Font, Brushes.Black, StringStartPoint, StringFormat.GenericTypographic);

            // Headers start one and a half line heights below the menu name.
            MeasurePoint.Y += LineHeight + (LineHeight / 2);

            // Each column starts at its header's width and grows in the loop below to fit the
            // widest parameter text.
            int NameEmty = GetStringWidth("Name", StringStartPoint, g);
            int CodeEmpty = GetStringWidth("Code", StringStartPoint, g);
            int ValueEmpty = GetStringWidth("Value", StringStartPoint, g);
            int MinEmty = GetStringWidth("Min", StringStartPoint, g);
            int MaxEmty = GetStringWidth("Max", StringStartPoint, g);

            foreach (melleria.Os32PlugIns.ParameterInfo.ParameterBase Parameter in Menu.Parameters.Children.Values)
            {
                NameEmty = GetMaxLenght(NameEmty, Parameter.Name, StringStartPoint, g);
                CodeEmpty = GetMaxLenght(CodeEmpty, Parameter.Code.Value, StringStartPoint, g);
                ValueEmpty = GetMaxLenght(ValueEmpty, Parameter.ValueAsString, StringStartPoint, g);
                MinEmty = GetMaxLenght(MinEmty, Parameter.Minimum.ToString(), StringStartPoint, g);
                MaxEmty = GetMaxLenght(MaxEmty, Parameter.Maximum.ToString(), StringStartPoint, g);
            }
            // Rule width is the five column widths plus four 10-unit gaps.
            int LineMinWidth = NameEmty + 10;
            LineMinWidth += CodeEmpty + 10;
            LineMinWidth += ValueEmpty + 10;
            LineMinWidth += MinEmty + 10;
            LineMinWidth += MaxEmty;

            g.DrawString("Name", _Control.Font, Brushes.Black, MeasurePoint, StringFormat.GenericTypographic);
            MeasurePoint.X += (NameEmty) + 10;
            g.DrawString("Code", _Control.Font, Brushes.Black, MeasurePoint, StringFormat.GenericTypographic);
            MeasurePoint.X += (CodeEmpty) + 10;
            g.DrawString("Value", _Control.Font, Brushes.Black, MeasurePoint, StringFormat.GenericTypographic);
            MeasurePoint.X += (ValueEmpty) + 10;
            g.DrawString("Min", _Control.Font, Brushes.Black, MeasurePoint, StringFormat.GenericTypographic);
            MeasurePoint.X += (MinEmty) + 10;
            g.DrawString("Max", _Control.Font, Brushes.Black, MeasurePoint, StringFormat.GenericTypographic);

            MeasurePoint.X = StringStartPoint.X;
            MeasurePoint.Y += LineHeight;
            MeasurePoint.Y += 2;
            // The rule sits 2 units below the header row, and rows start 2 units below the rule.
            g.DrawLine(new Pen(Brushes.Black, 2), MeasurePoint, new Point((MeasurePoint.X + LineMinWidth), MeasurePoint.Y));
            MeasurePoint.Y += 2;
            foreach (melleria.Os32PlugIns.ParameterInfo.ParameterBase Parameter in Menu.Parameters.Children.Values)
            {
                g.DrawString(Parameter.Name, _Control.Font, Brushes.Black, MeasurePoint, StringFormat.GenericTypographic);
                MeasurePoint.X += (NameEmty + 10);
                g.DrawString(Parameter.Code.Value, _Control.Font, Brushes.Black, MeasurePoint, StringFormat.GenericTypographic);
                MeasurePoint.X += (CodeEmpty + 10);
                string Output = Parameter.ValueAsString;
                int OutWith = GetStringWidth(Output, MeasurePoint, g);
                Point OutputPoint = MeasurePoint;
                // Value, minimum and maximum are right-aligned in their columns. For example, text
                // 30 wide in a 50-wide column starts 20 units in.
                OutputPoint.X += ValueEmpty - OutWith;
                g.DrawString(Output, _Control.Font, Brushes.Black, OutputPoint, StringFormat.GenericTypographic);
                MeasurePoint.X += (ValueEmpty + 10);
                Output = Parameter.Minimum.ToString();
                OutWith = GetStringWidth(Output, MeasurePoint, g);
                OutputPoint = MeasurePoint;
                OutputPoint.X += MinEmty - OutWith;
                g.DrawString(Output, _Control.Font, Brushes.Black, OutputPoint, StringFormat.GenericTypographic);
                MeasurePoint.X += (MinEmty + 10);
                Output = Parameter.Maximum.ToString();
                OutWith = GetStringWidth(Output, MeasurePoint, g);
                OutputPoint = MeasurePoint;
                OutputPoint.X += MaxEmty - OutWith;
                g.DrawString(Output, _Control.Font, Brushes.Black, OutputPoint, StringFormat.GenericTypographic);

                MeasurePoint.X = StringStartPoint.X;
                MeasurePoint.Y += LineHeight;
            }
            // Separators span the header row and every parameter row, plus 6 units for the space
            // around the rule. For example, 3 parameters at LineHeight 15 give 4*15+6 = 66.
            int RootItems = 1 + Menu.Parameters.Children.Count;
            int LineHeigthSize = RootItems * LineHeight + 6;

            MeasurePoint = StringStartPoint;
            MeasurePoint.Y += LineHeight + (LineHeight / 2);
            Point LinePoint = MeasurePoint;
            // Each separator sits 5 units past its column, in the middle of the 10-unit gap.
            LinePoint.X += (NameEmty + 5);
            g.DrawLine(new Pen(Brushes.Black, 2), LinePoint, new Point(LinePoint.X, LinePoint.Y + LineHeigthSize));
            MeasurePoint.X += (NameEmty + 10);
            LinePoint = MeasurePoint;
            LinePoint.X += (CodeEmpty + 5);
            g.DrawLine(new Pen(Brushes.Black, 2), LinePoint, new Point(LinePoint.X, LinePoint.Y + LineHeigthSize));
            MeasurePoint.X += (CodeEmpty + 10);
            LinePoint = MeasurePoint;
            LinePoint.X += (ValueEmpty + 5);
            g.DrawLine(new Pen(Brushes.Black, 2), LinePoint, new Point(LinePoint.X, LinePoint.Y + LineHeigthSize));
            MeasurePoint.X += (ValueEmpty + 10);
            LinePoint = MeasurePoint;
            LinePoint.X += (MinEmty + 5);
            g.DrawLine(new Pen(Brushes.Black, 2), LinePoint, new Point(LinePoint.X, LinePoint.Y + LineHeigthSize));
        }

        /// <summary>
        /// Precomputes a menu's sizes for page breaking. LineSize is the rounded-up size of the
        /// menu name in the Control's font. The block height counts the name line, a blank line,
        /// the header line and one line per parameter; for example, 4 parameters at line height 15
        /// give 7*15 = 105.
        /// </summary>
        private cSize CalculateParameterSize(melleria.Os32PlugIns.ParameterInfo.Menubase Data)
        {
            if(_Control != null)
            {
                cSize cSize = new cSize();
                Size Size = new Size();
                SizeF StringSize = new SizeF();

                int LineCount = 0;
                // Measures on a Graphics created from the Control; it is disposed before
                // returning.
                Graphics g = _Control.CreateGraphics();
                string FormatedString = Data.Name;

                StringSize = g.MeasureString(FormatedString, _Control.Font, new PointF(0, 0), StringFormat.GenericTypographic);
                cSize.LineSize = GetSíze(StringSize);
                LineCount++;
                //==================================================
                //calculate needed lines
                //==================================================
                LineCount++;//for newline
                LineCount++;//for parameter headline
                LineCount += Data.Parameters.Count;  //for parameterlines
                Size.Height = LineCount * cSize.LineSize.Height;
                cSize.CompleteSize = Size;
                g.Dispose();
                return cSize;
            }
            else
            {
                // Without a Control nothing can be measured, so null is returned.
                return null;
            }
        }
        /// <summary>
        /// SizeF.ToSize truncates, so any fractional part is rounded up instead. For example, 12.3
        /// by 40.0 becomes 13 by 40.
        /// </summary>
        private Size GetSíze(SizeF Data)
        {
            Size Size = Data.ToSize();
            if((Data.Height - Size.Height) > 0.0)
            {
                Size.Height++;
            }
            if((Data.Width - Size.Width) > 0.0)
            {
                Size.Width++;
            }

            return Size;
        }
        /// <summary>
        /// Measures with the Control's font and the typographic format used for drawing, rounded up
        /// to whole units.
        /// </summary>
        private int GetStringWidth(string Data, Point PrintPoint, Graphics g)
        {
            SizeF StringSize = g.MeasureString(Data, _Control.Font, PrintPoint, StringFormat.GenericTypographic);
            return GetSíze(StringSize).Width;
        }
        /// <summary>
        /// Returns the larger of the current width and the measured width of Data.
        /// </summary>
        private int GetMaxLenght(int MaxLenght, string Data, Point PrintPoint, Graphics g)
        {
            int Lenght = MaxLenght ;

            int Vergleich = GetStringWidth(Data, PrintPoint, g);
            if (Lenght < Vergleich) Lenght = Vergleich;

            return Lenght;
        }
    #endregion
    #region Worker thread
        /// <summary>
        /// Callers check IsBusy first, since starting a busy BackgroundWorker throws.
        /// </summary>
        private void RunWorkerAsync()
        {
            _Worker.RunWorkerAsync();
        }
        private void RunWorkerAsync(object argument)
        {
            _Worker.RunWorkerAsync(argument);
        }
        /// <summary>
        /// Printing runs on the worker thread. The PrintPage callbacks therefore also run there and
        /// use the Control's Font from that thread. A plain print controller is used, as a status
        /// window cannot be shown from this thread.
        /// </summary>
        private void _Worker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            _PrintDocument.PrintController = new StandardPrintController();
            _PrintDocument.Print();
        }
        private void _Worker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {

        }
        private void _Worker_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {

        }
    #endregion   
        PrintDialog _PrintDialog = new PrintDialog();
        PrintPreviewDialog _PrintPreviewDialog = new PrintPreviewDialog();
        PrintDocument _PrintDocument = new PrintDocument();
        System.ComponentModel.BackgroundWorker _Worker = new System.ComponentModel.BackgroundWorker();
        /// <summary>
        /// Job time stamp set in BeginPrint and shown in the header of every page.
        /// </summary>
        string _Date = string.Empty;
        /// <summary>
        /// Pages finished in the current job. A value of 0 selects the first-page layout, and the
        /// value after increment is the printed page number.
        /// </summary>
        int _Seite = 0;
        /// <summary>
        /// Menus not yet printed. BeginPrint fills it, and PrintPage removes entries from the
        /// front.
        /// </summary>
        List<MenuPrintEntry> _MenuPrintList = new List<MenuPrintEntry>();
        melleria.Os32PlugIns.ParameterFile.FileEntry _FileEntry = null;
        Control _Control = null;

        #region IDispose
        /// <summary>
        /// Releases only the components this class creates. The Control and FileEntry are set from
        /// outside and are left alone.
        /// </summary>
        public void Dispose()
        {
            if(_PrintDialog != null)
            {
                _PrintDialog.Dispose();
            }
            if(_PrintPreviewDialog != null)
            {
                _PrintPreviewDialog.Dispose();
            }
            if(_PrintDocument != null)
            {
                _PrintDocument.Dispose();
            }
            if (_Worker != null)
            {
                _Worker.Dispose();
            }
        }
        #endregion
        #region Komponenetnteninitialisierung
        public Os32BGPrinter()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Wires the document and worker handlers once, for the lifetime of the instance.
        /// </summary>
        private void InitializeComponent()
        {
        //==================================================
        // _PrintDialog
        //==================================================
            _PrintDialog.UseEXDialog = true;
        //==================================================
        // _PrintPreViewDiaolg
        //==================================================
            _PrintPreviewDialog.AutoScrollMargin = new System.Drawing.Size(0, 0);
            _PrintPreviewDialog.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            _PrintPreviewDialog.ClientSize = new System.Drawing.Size(400, 300);
            _PrintPreviewDialog.Enabled = true;
            _PrintPreviewDialog.Name = "_PrintPreviewDialog";
            _PrintPreviewDialog.Visible = false;
        //==================================================
        // _PrintDocument
        //==================================================
            this._PrintDocument.BeginPrint += new System.Drawing.Printing.PrintEventHandler(this._PrintDocument_BeginPrint);
            this._PrintDocument.EndPrint += new System.Drawing.Printing.PrintEventHandler(this._PrintDocument_EndPrint);
            this._PrintDocument.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this._PrintDocument_PrintPage);
            this._PrintDocument.QueryPageSettings += new System.Drawing.Printing.QueryPageSettingsEventHandler(this._PrintDocument_QueryPageSettings);
        //==================================================
        // _Worker
        //==================================================
            this._Worker.WorkerReportsProgress = false;
            this._Worker.WorkerSupportsCancellation = true;
            this._Worker.DoWork += new System.ComponentModel.DoWorkEventHandler(this._Worker_DoWork);
            this._Worker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this._Worker_ProgressChanged);
            this._Worker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this._Worker_RunWorkerCompleted);
        }

        #endregion
        /// <summary>
        /// CompleteSize holds only the height of a menu block (its width stays 0). LineSize is the
        /// rounded size of the menu name and serves as the line height.
        /// </summary>
        internal class cSize
        {
            Size _CompleteSize = new Size();
            public Size CompleteSize
            {
                get { return _CompleteSize; }
                set { _CompleteSize = value; }
            }
            Size _LineSize = new Size();
            public Size LineSize
            {
                get { return _LineSize; }
                set { _LineSize = value; }
            }
        }
        /// <summary>
        /// Pairs a queued menu with the sizes that PrintPage uses to decide whether it still fits
        /// on the page.
        /// </summary>
        internal class MenuPrintEntry
        {
            public cSize PrintSize
            {
                get { return _PrintSize; }
                set { _PrintSize = value; }
            }

            public melleria.Os32PlugIns.ParameterInfo.Menubase Menu
            {
                get { return _Menu; }
                set { _Menu = value; }
            }

            cSize _PrintSize = new cSize();
            melleria.Os32PlugIns.ParameterInfo.Menubase _Menu = null;
        }
    }
}
