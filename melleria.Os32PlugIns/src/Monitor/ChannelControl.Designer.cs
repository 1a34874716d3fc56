namespace melleria.Os32PlugIns.Monitor
{
    partial class ChannelControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.gBoxMain = new System.Windows.Forms.GroupBox();
            this.lblVariableName = new System.Windows.Forms.Label();
            this.lblMaxName = new System.Windows.Forms.Label();
            this.tbxMaximum = new System.Windows.Forms.TextBox();
            this.lblValueName = new System.Windows.Forms.Label();
            this.tbxValue = new System.Windows.Forms.TextBox();
            this.labMinName = new System.Windows.Forms.Label();
            this.tbxMinimum = new System.Windows.Forms.TextBox();
            this.btnStartStop = new System.Windows.Forms.Button();
            this.cboxData = new System.Windows.Forms.ComboBox();
            this.gBoxMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // gBoxMain
            // 
            this.gBoxMain.Controls.Add(this.lblVariableName);
            this.gBoxMain.Controls.Add(this.lblMaxName);
            this.gBoxMain.Controls.Add(this.tbxMaximum);
            this.gBoxMain.Controls.Add(this.lblValueName);
            this.gBoxMain.Controls.Add(this.tbxValue);
            this.gBoxMain.Controls.Add(this.labMinName);
            this.gBoxMain.Controls.Add(this.tbxMinimum);
            this.gBoxMain.Controls.Add(this.btnStartStop);
            this.gBoxMain.Controls.Add(this.cboxData);
            this.gBoxMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gBoxMain.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.gBoxMain.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gBoxMain.Location = new System.Drawing.Point(0, 0);
            this.gBoxMain.Name = "gBoxMain";
            this.gBoxMain.Size = new System.Drawing.Size(685, 218);
            this.gBoxMain.TabIndex = 0;
            this.gBoxMain.TabStop = false;
            this.gBoxMain.Text = "Channel 0";
            // 
            // lblVariableName
            // 
            this.lblVariableName.AutoSize = true;
            this.lblVariableName.BackColor = System.Drawing.Color.White;
            this.lblVariableName.Location = new System.Drawing.Point(277, 32);
            this.lblVariableName.Name = "lblVariableName";
            this.lblVariableName.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblVariableName.Size = new System.Drawing.Size(0, 13);
            this.lblVariableName.TabIndex = 8;
            // 
            // lblMaxName
            // 
            this.lblMaxName.AutoSize = true;
            this.lblMaxName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMaxName.Location = new System.Drawing.Point(433, 67);
            this.lblMaxName.Name = "lblMaxName";
            this.lblMaxName.Size = new System.Drawing.Size(51, 13);
            this.lblMaxName.TabIndex = 6;
            this.lblMaxName.Text = "Maximum";
            // 
            // tbxMaximum
            // 
            this.tbxMaximum.BackColor = System.Drawing.Color.White;
            this.tbxMaximum.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbxMaximum.ForeColor = System.Drawing.Color.Black;
            this.tbxMaximum.Location = new System.Drawing.Point(490, 60);
            this.tbxMaximum.Name = "tbxMaximum";
            this.tbxMaximum.ReadOnly = true;
            this.tbxMaximum.Size = new System.Drawing.Size(100, 20);
            this.tbxMaximum.TabIndex = 7;
            // 
            // lblValueName
            // 
            this.lblValueName.AutoSize = true;
            this.lblValueName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblValueName.Location = new System.Drawing.Point(277, 96);
            this.lblValueName.Name = "lblValueName";
            this.lblValueName.Size = new System.Drawing.Size(34, 13);
            this.lblValueName.TabIndex = 4;
            this.lblValueName.Text = "Value";
            // 
            // tbxValue
            // 
            this.tbxValue.BackColor = System.Drawing.Color.White;
            this.tbxValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.tbxValue.ForeColor = System.Drawing.Color.Black;
            this.tbxValue.Location = new System.Drawing.Point(334, 89);
            this.tbxValue.Name = "tbxValue";
            this.tbxValue.ReadOnly = true;
            this.tbxValue.Size = new System.Drawing.Size(100, 20);
            this.tbxValue.TabIndex = 5;
            // 
            // labMinName
            // 
            this.labMinName.AutoSize = true;
            this.labMinName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labMinName.Location = new System.Drawing.Point(433, 126);
            this.labMinName.Name = "labMinName";
            this.labMinName.Size = new System.Drawing.Size(48, 13);
            this.labMinName.TabIndex = 1;
            this.labMinName.Text = "Minimum";
            // 
            // tbxMinimum
            // 
            this.tbxMinimum.BackColor = System.Drawing.Color.White;
            this.tbxMinimum.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbxMinimum.ForeColor = System.Drawing.Color.Black;
            this.tbxMinimum.Location = new System.Drawing.Point(490, 119);
            this.tbxMinimum.Name = "tbxMinimum";
            this.tbxMinimum.ReadOnly = true;
            this.tbxMinimum.Size = new System.Drawing.Size(100, 20);
            this.tbxMinimum.TabIndex = 3;
            // 
            // btnStartStop
            // 
            this.btnStartStop.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(208)))), ((int)(((byte)(200)))));
            this.btnStartStop.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnStartStop.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnStartStop.ForeColor = System.Drawing.Color.Black;
            this.btnStartStop.Location = new System.Drawing.Point(32, 77);
            this.btnStartStop.Name = "btnStartStop";
            this.btnStartStop.Size = new System.Drawing.Size(75, 23);
            this.btnStartStop.TabIndex = 2;
            this.btnStartStop.Text = "Start";
            this.btnStartStop.UseVisualStyleBackColor = false;
            this.btnStartStop.Click += new System.EventHandler(this.btnStartStop_Click);
            // 
            // cboxData
            // 
            this.cboxData.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboxData.FormattingEnabled = true;
            this.cboxData.Location = new System.Drawing.Point(32, 32);
            this.cboxData.Name = "cboxData";
            this.cboxData.Size = new System.Drawing.Size(205, 21);
            this.cboxData.TabIndex = 0;
            // 
            // ChannelControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gBoxMain);
            this.Name = "ChannelControl";
            this.Size = new System.Drawing.Size(685, 218);
            this.gBoxMain.ResumeLayout(false);
            this.gBoxMain.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox gBoxMain;
        private System.Windows.Forms.ComboBox cboxData;
        private System.Windows.Forms.TextBox tbxMaximum;
        private System.Windows.Forms.Label lblMaxName;
        private System.Windows.Forms.TextBox tbxValue;
        private System.Windows.Forms.Label lblValueName;
        private System.Windows.Forms.TextBox tbxMinimum;
        private System.Windows.Forms.Button btnStartStop;
        private System.Windows.Forms.Label labMinName;
        private System.Windows.Forms.Label lblVariableName;
        private System.Windows.Forms.Button btnSaveLogging;
    }
}
