/*
 * A user control showing one auto-sized label at (10, 10) with the program's title.
 */
using System.Windows.Forms;

namespace BrabeZa
{
    public class About : UserControl
    {
        public About()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lblName = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new System.Drawing.Point(10, 10);
            this.lblName.Name = "lblName";
            this.lblName.Text = "BrabeZa - CAB WorkItem visualizer";
            // 
            // About
            // 
            this.Controls.Add(this.lblName);
            this.Name = "About";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        System.Windows.Forms.Label lblName;
    }
}
