namespace Melnotro.Controls.Tree
{
    partial class ExTreeListControl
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
            this.exTreeList = new Melnotro.Controls.Tree.ExTreeList();
            this.vScrollBar = new DevExpress.XtraEditors.VScrollBar();
            ((System.ComponentModel.ISupportInitialize)(this.exTreeList)).BeginInit();
            this.SuspendLayout();
            // 
            // exTreeList
            // 
            this.exTreeList.Appearance.FocusedRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(153)))), ((int)(((byte)(255)))));
            this.exTreeList.Appearance.FocusedRow.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(153)))), ((int)(((byte)(255)))));
            this.exTreeList.Appearance.FocusedRow.ForeColor = System.Drawing.SystemColors.Window;
            this.exTreeList.Appearance.FocusedRow.Options.UseBackColor = true;
            this.exTreeList.Appearance.FocusedRow.Options.UseForeColor = true;
            this.exTreeList.Appearance.HideSelectionRow.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.exTreeList.Appearance.HideSelectionRow.BackColor2 = System.Drawing.SystemColors.ButtonFace;
            this.exTreeList.Appearance.HideSelectionRow.ForeColor = System.Drawing.SystemColors.WindowText;
            this.exTreeList.Appearance.HideSelectionRow.Options.UseBackColor = true;
            this.exTreeList.Appearance.HideSelectionRow.Options.UseForeColor = true;
            this.exTreeList.Appearance.Row.BackColor = System.Drawing.SystemColors.Window;
            this.exTreeList.Appearance.Row.BackColor2 = System.Drawing.SystemColors.Window;
            this.exTreeList.Appearance.Row.Options.UseBackColor = true;
            this.exTreeList.Appearance.SelectedRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(153)))), ((int)(((byte)(255)))));
            this.exTreeList.Appearance.SelectedRow.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(153)))), ((int)(((byte)(255)))));
            this.exTreeList.Appearance.SelectedRow.ForeColor = System.Drawing.SystemColors.Window;
            this.exTreeList.Appearance.SelectedRow.Options.UseBackColor = true;
            this.exTreeList.Appearance.SelectedRow.Options.UseForeColor = true;
            this.exTreeList.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.exTreeList.ColumnPanelRowHeight = 19;
            this.exTreeList.Dock = System.Windows.Forms.DockStyle.Left;
            this.exTreeList.DrawSingleBorder = false;
            this.exTreeList.EmptyAction = null;
            this.exTreeList.EmptyActionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.exTreeList.EmptyActionText = "";
            this.exTreeList.EmptyColor = System.Drawing.Color.White;
            this.exTreeList.EmptyText = "";
            this.exTreeList.EmptyTextColor = System.Drawing.Color.FromArgb(((int)(((byte)(96)))), ((int)(((byte)(96)))), ((int)(((byte)(96)))));
            this.exTreeList.EmptyTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.exTreeList.Location = new System.Drawing.Point(0, 0);
            this.exTreeList.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            this.exTreeList.LookAndFeel.UseDefaultLookAndFeel = false;
            this.exTreeList.Name = "exTreeList";
            this.exTreeList.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.exTreeList.OptionsView.ColumnHeaderAutoHeight = DevExpress.Utils.DefaultBoolean.False;
            this.exTreeList.OptionsView.FocusRectStyle = DevExpress.XtraTreeList.DrawFocusRectStyle.RowFullFocus;
            this.exTreeList.Size = new System.Drawing.Size(706, 355);
            this.exTreeList.TabIndex = 0;
            // 
            // vScrollBar
            // 
            this.vScrollBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.vScrollBar.Location = new System.Drawing.Point(712, 0);
            this.vScrollBar.Name = "vScrollBar";
            this.vScrollBar.Size = new System.Drawing.Size(17, 355);
            this.vScrollBar.TabIndex = 1;
            // 
            // ExTreeListControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.vScrollBar);
            this.Controls.Add(this.exTreeList);
            this.Name = "ExTreeListControl";
            this.Size = new System.Drawing.Size(729, 355);
            ((System.ComponentModel.ISupportInitialize)(this.exTreeList)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Melnotro.Controls.Tree.ExTreeList exTreeList;
        private DevExpress.XtraEditors.VScrollBar vScrollBar;

        #region  ISupportInitalize

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        public void DisableCustomDraw()
        {
            exTreeList.Paint -= ExTreeListPaint;
            Paint -= ExTreeListControlPaint;
        }

        public void EnableCustomDraw()
        {
            exTreeList.Paint += ExTreeListPaint;
            Paint += ExTreeListControlPaint;
        }

        #endregion
    }
}
