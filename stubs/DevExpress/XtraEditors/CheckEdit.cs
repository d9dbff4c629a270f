// Stand-in for DevExpress.XtraEditors.CheckEdit (DevExpress WinForms is not to be had here): a check
// box inside the editor that takes focus only while its Properties allow it.
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class CheckEdit : BaseEdit
    {
        private readonly CheckBox checkBox = new CheckBox { Dock = DockStyle.Fill };

        public CheckEdit() : base(new RepositoryItem())
        {
            Controls.Add(checkBox);
        }

        protected override void OnPropertiesChanged()
        {
            checkBox.TabStop = Properties.AllowFocused;
            SetStyle(ControlStyles.Selectable, Properties.AllowFocused);
            base.OnPropertiesChanged();
        }
    }
}
