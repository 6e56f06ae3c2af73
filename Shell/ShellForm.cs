using System.Windows.Forms;

namespace CABCommand.Shell
{
    /// <summary>
    /// The shell window: the "LayoutWorkspace" where the layout module shows its view.
    /// </summary>
    public class ShellForm : Form
    {
        public ShellForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The workspace's Name, "LayoutWorkspace", is the key it is looked up by.
        /// </summary>
        private void InitializeComponent()
        {
            this.layoutWorkspace = new Microsoft.Practices.CompositeUI.WinForms.DeckWorkspace();
            this.SuspendLayout();
            // 
            // layoutWorkspace
            // 
            this.layoutWorkspace.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutWorkspace.Name = "LayoutWorkspace";
            // 
            // ShellForm
            // 
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.layoutWorkspace);
            this.Name = "ShellForm";
            this.Text = "CABCommand";
            this.ResumeLayout(false);
        }

        private Microsoft.Practices.CompositeUI.WinForms.DeckWorkspace layoutWorkspace;
    }
}
