/*
 * Options page that shows a coloured header strip with a bold caption above the content inherited
 * from DXP.OptionsForm. It switches read-only mode when the window receives a private application
 * message. Caption and IsHeaderVisible pass straight through to the label and header panel that
 * InitializeComponent creates in the constructor, so they work only after construction.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DXP = Melnotro.DXP;

namespace SupplierPreferences
{
    public class SupplierOptionsForm : DXP.OptionsForm
    {
        private IContainer components;

        private Panel panelSupplierHeader;

        private Label lblText;

        public const uint WMAPP = 0x8000;
        /// <summary>
        /// 0x8000 is the Windows WM_APP base, so the message number is 0x8000 + 414 = 33182.
        /// </summary>
        public const uint CMSUPPLIEROPTIONSPAGEMAKEREADONLY = WMAPP + 414;

        public SupplierOptionsForm()
        {
            this.InitializeComponent();
        }

        public string Caption
        {
            get
            {
                return this.lblText.Text;
            }
            set
            {
                this.lblText.Text = value;
            }
        }

        public bool IsHeaderVisible
        {
            get
            {
                return this.panelSupplierHeader.Visible;
            }
            set
            {
                this.panelSupplierHeader.Visible = value;
            }
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == CMSUPPLIEROPTIONSPAGEMAKEREADONLY)
            {
                // Only the low 16 bits of WParam are compared with 1, so a WParam of 0x10001 also
                // turns read-only on, and any other value turns it off. The message still goes on
                // to the base handler afterwards.
                SetReadOnly((ushort)(int)m.WParam == 1);
            }

            base.WndProc(ref m);
        }

        /// <summary>
        /// Virtual so a derived page can change how read-only mode is applied; by default it
        /// forwards to SetReadOnlyImpl.
        /// </summary>
        protected virtual void SetReadOnly(bool argReadOnly)
        {
            SetReadOnlyImpl(argReadOnly);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The header panel docks to the top inside the form's 8-pixel left and right padding, and
        /// the label fills the panel, so hiding the panel also hides the caption.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelSupplierHeader = new System.Windows.Forms.Panel();
            this.lblText = new System.Windows.Forms.Label();
            this.panelSupplierHeader.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelSupplierHeader
            // 
            this.panelSupplierHeader.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(242)))), ((int)(((byte)(240)))));
            this.panelSupplierHeader.Controls.Add(this.lblText);
            this.panelSupplierHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelSupplierHeader.Location = new System.Drawing.Point(8, 0);
            this.panelSupplierHeader.Name = "panelSupplierHeader";
            this.panelSupplierHeader.Size = new System.Drawing.Size(384, 22);
            this.panelSupplierHeader.TabIndex = 2;
            // 
            // lblText
            // 
            this.lblText.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(242)))), ((int)(((byte)(245)))));
            this.lblText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblText.Font = new System.Drawing.Font("Segoe UI", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblText.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.lblText.Location = new System.Drawing.Point(0, 0);
            this.lblText.Margin = new System.Windows.Forms.Padding(6, 0, 3, 0);
            this.lblText.Name = "lblText";
            this.lblText.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.lblText.Size = new System.Drawing.Size(384, 22);
            this.lblText.TabIndex = 2;
            this.lblText.Text = "SupplierOptionsForm";
            this.lblText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SupplierOptionsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(400, 233);
            this.Controls.Add(this.panelSupplierHeader);
            this.KeyPreview = true;
            this.Name = "SupplierOptionsForm";
            this.Padding = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.Text = "SupplierOptionsForm";
            this.panelSupplierHeader.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
