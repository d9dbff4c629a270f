// Stand-in for DevExpress.XtraEditors.Repository (DevExpress WinForms is not to be had here): an
// editor's settings, which it applies to itself whenever they change.
using System;
using System.Collections;
using System.ComponentModel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItem : ISupportInitialize
    {
        private BorderStyles borderStyle = BorderStyles.Default;
        private bool readOnly;
        private bool allowFocused = true;

        public RepositoryItem()
        {
            Appearance = new AppearanceObject();
            AppearanceDisabled = new AppearanceObject();
            AppearanceReadOnly = new AppearanceObject();
        }

        /// <summary>
        /// Raised when a setting changes, so the owning editor can apply it.
        /// </summary>
        public event EventHandler PropertiesChanged;

        public AppearanceObject Appearance { get; private set; }
        public AppearanceObject AppearanceDisabled { get; private set; }
        public AppearanceObject AppearanceReadOnly { get; private set; }

        public BorderStyles BorderStyle
        {
            get { return borderStyle; }
            set { borderStyle = value; OnPropertiesChanged(); }
        }

        public bool ReadOnly
        {
            get { return readOnly; }
            set { readOnly = value; OnPropertiesChanged(); }
        }

        public bool AllowFocused
        {
            get { return allowFocused; }
            set { allowFocused = value; OnPropertiesChanged(); }
        }

        protected void OnPropertiesChanged()
        {
            PropertiesChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// BeginInit does nothing in this stub, so each setter still raises PropertiesChanged
        /// during initialization, unlike DevExpress, which holds change notifications back until
        /// EndInit.
        /// </summary>
        public void BeginInit()
        {
        }

        public void EndInit()
        {
            OnPropertiesChanged();
        }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        private char passwordChar;

        public char PasswordChar
        {
            get { return passwordChar; }
            set { passwordChar = value; OnPropertiesChanged(); }
        }
    }

    public class RepositoryItemCollection : CollectionBase
    {
        public int Add(RepositoryItem item)
        {
            return List.Add(item);
        }

        public RepositoryItem this[int index]
        {
            get { return (RepositoryItem)List[index]; }
        }
    }
}
