/*
 * Shows each smart part as a modal dialog owned by the given form. Show blocks until the dialog
 * closes, so a part appears in SmartParts only while its dialog is open. The one-argument Show
 * uses a SmartPartInfo with empty strings, which gives an untitled window.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.SmartParts;

namespace CABCommand.Infrastructure.Library.UI
{
    /// <summary>
    /// Shows each smart part in a modal window of its own, owned by the given form.
    /// </summary>
    public class WindowWorkspace : IWorkspace
    {
        private readonly Form owner;
        private readonly List<object> smartParts = new List<object>();

        public WindowWorkspace(Form owner)
        {
            this.owner = owner;
        }

        public ReadOnlyCollection<object> SmartParts
        {
            // AsReadOnly wraps the live list rather than copying it, so a reader sees parts added
            // or removed later.
            get { return smartParts.AsReadOnly(); }
        }

        public void Show(object smartPart)
        {
            Show(smartPart, new SmartPartInfo(string.Empty, string.Empty));
        }

        public void Show(object smartPart, ISmartPartInfo smartPartInfo)
        {
            // The smart part must be a Control; any other object makes this cast throw
            // InvalidCastException.
            Control control = (Control)smartPart;
            using (Form window = new Form())
            {
                window.Text = smartPartInfo.Title;
                // The size is read before Dock is set to Fill, so the dialog opens at the part's
                // own size. For example, a 300×200 control gives a 300×200 client area.
                window.ClientSize = control.Size;
                control.Dock = DockStyle.Fill;
                window.Controls.Add(control);
                smartParts.Add(smartPart);
                window.ShowDialog(owner);
                smartParts.Remove(smartPart);
            }
        }
    }
}
