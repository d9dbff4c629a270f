/*
 * Presents the Allied user name and password as an options page over a shared AlliedPreferences
 * object. The constructor loads the preferences and copies both values into text boxes.
 * GetModifiedImpl compares the boxes with the preferences, and GetStateControlsImpl writes them
 * back and saves. CreateDataManager passes the same preferences and client to the data manager it
 * builds.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DXP = Melnotro.DXP;

using DevExpress.XtraEditors;

using SupplierPreferences;

using Image = System.Drawing.Image;


namespace SDKSupplier.Allied
{
    public class AlliedSupplierOptionsForm : SupplierOptionsForm
    {
        private readonly DXP.IClient client;
        private readonly AlliedPreferences preferences;
        private IContainer components;
        private LabelControl label2;
        private LabelControl labelUserName;
        private LabelControl labelPassword;
        private TextEdit textBoxUserName;
        private TextEdit textBoxPassword;

        /// <summary>
        /// The null check guards only Load; a null preferences still throws on the next line.
        /// </summary>
        public AlliedSupplierOptionsForm(AlliedPreferences preferences, DXP.IClient client)
        {
            InitializeComponent();
            this.preferences = preferences;
            if (this.preferences != null)
            {
                // Loading before the boxes are filled makes them show the stored values rather
                // than whatever the object held in memory.
                this.preferences.Load();
            }
            textBoxUserName.Text = preferences.UserName;
            textBoxPassword.Text = preferences.Password;

            this.client = client;
        }

        /// <summary>
        /// Clears only the text boxes; the preferences keep their values until GetStateControlsImpl
        /// copies the fields back.
        /// </summary>
        protected override void SetDefaultStateImpl()
        {
            base.SetDefaultStateImpl();
            // Empty text makes GetModifiedImpl report a change whenever either stored value is
            // non-empty.
            textBoxUserName.Text = string.Empty;
            textBoxPassword.Text = string.Empty;
        }

        protected override void SetReadOnlyImpl(bool argReadOnly)
        {
            base.SetReadOnlyImpl(argReadOnly);
            textBoxUserName.ReadOnly = argReadOnly;
            textBoxPassword.ReadOnly = argReadOnly;
        }

        /// <summary>
        /// Copies the field text into the preferences and then calls Save, so the shared
        /// preferences object changes at once.
        /// </summary>
        protected override void GetStateControlsImpl()
        {
            base.GetStateControlsImpl();
            preferences.UserName = textBoxUserName.Text;
            preferences.Password = textBoxPassword.Text;
            preferences.Save();
        }

        protected override DXP.IOptionsFormDataManager CreateDataManager()
        {
            // The data manager gets the same preferences instance, so it sees values written by
            // GetStateControlsImpl without reloading.
            return new OptionsFormDataManagerSuppliersAllied(preferences, client);
        }

        /// <summary>
        /// Compares with ordinal, case-sensitive Equals, so a change in letter case alone counts as
        /// modified.
        /// </summary>
        protected override bool GetModifiedImpl()
        {
            return !preferences.UserName.Equals(textBoxUserName.Text) || !preferences.Password.Equals(textBoxPassword.Text);
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the controls at fixed positions with DPI scaling. The password box masks input
        /// with '*'. Each SetChildIndex to 0 moves that control to the front, so textBoxPassword
        /// ends up first in the collection.
        /// </summary>
        private void InitializeComponent()
        {
            this.label2 = new DevExpress.XtraEditors.LabelControl();
            this.labelUserName = new DevExpress.XtraEditors.LabelControl();
            this.labelPassword = new DevExpress.XtraEditors.LabelControl();
            this.textBoxUserName = new DevExpress.XtraEditors.TextEdit();
            this.textBoxPassword = new DevExpress.XtraEditors.TextEdit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxUserName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxPassword.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                                                                      | ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)))));
            this.label2.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label2.Appearance.ForeColor = System.Drawing.Color.Black;
            this.label2.Location = new System.Drawing.Point(24, 32);
            this.label2.Margin = new System.Windows.Forms.Padding(0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(283, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Enter your Allied registered user name and password here.";
            // 
            // labelUserName
            // 
            this.labelUserName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                                                                             | ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)))));
            this.labelUserName.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelUserName.Appearance.ForeColor = System.Drawing.Color.Black;
            this.labelUserName.Location = new System.Drawing.Point(24, 58);
            this.labelUserName.Margin = new System.Windows.Forms.Padding(0);
            this.labelUserName.Name = "labelUserName";
            this.labelUserName.Size = new System.Drawing.Size(52, 13);
            this.labelUserName.TabIndex = 5;
            this.labelUserName.Text = "User Name";
            // 
            // labelPassword
            // 
            this.labelPassword.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                                                                             | ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)))));
            this.labelPassword.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelPassword.Appearance.ForeColor = System.Drawing.Color.Black;
            this.labelPassword.Location = new System.Drawing.Point(24, 84);
            this.labelPassword.Margin = new System.Windows.Forms.Padding(0);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.Size = new System.Drawing.Size(46, 13);
            this.labelPassword.TabIndex = 7;
            this.labelPassword.Text = "Password";
            // 
            // textBoxUserName
            // 
            this.textBoxUserName.Location = new System.Drawing.Point(93, 55);
            this.textBoxUserName.Name = "textBoxUserName";
            this.textBoxUserName.Size = new System.Drawing.Size(256, 20);
            this.textBoxUserName.TabIndex = 10;
            // 
            // textBoxPassword
            // 
            this.textBoxPassword.Location = new System.Drawing.Point(93, 81);
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.Properties.PasswordChar = '*';
            this.textBoxPassword.Size = new System.Drawing.Size(256, 20);
            this.textBoxPassword.TabIndex = 11;
            // 
            // AlliedSupplierOptionsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Caption = "Allied Options";
            this.ClientSize = new System.Drawing.Size(400, 233);
            this.Controls.Add(this.textBoxPassword);
            this.Controls.Add(this.textBoxUserName);
            this.Controls.Add(this.labelPassword);
            this.Controls.Add(this.labelUserName);
            this.Controls.Add(this.label2);
            this.Name = "AlliedSupplierOptionsForm";
            this.Text = "AlliedOptionsForm";
            this.Controls.SetChildIndex(this.label2, 0);
            this.Controls.SetChildIndex(this.labelUserName, 0);
            this.Controls.SetChildIndex(this.labelPassword, 0);
            this.Controls.SetChildIndex(this.textBoxUserName, 0);
            this.Controls.SetChildIndex(this.textBoxPassword, 0);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxUserName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxPassword.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
