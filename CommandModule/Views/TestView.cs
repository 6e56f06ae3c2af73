/*
 * An empty user control that declares no members of its own.
 */
using System.Windows.Forms;

namespace CABCommand.CommandModule.Views
{
    public class TestView : UserControl
    {
    }
}
