/*
 * Sets up the shell layout: creates the layout view in the root work item, shows it in
 * "LayoutWorkspace", then registers a window workspace tied to that view's form as "ModalWindows".
 */
using CABCommand.Infrastructure.Layout;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Collections;
using CABCommand.Infrastructure.Library.UI;

namespace CABCommand.Infrastructure.Layout {
  public partial class Module : ModuleInit {
    private WorkItem _rootWorkItem;

    public Module(WorkItem rootWorkItem) {
      _rootWorkItem = rootWorkItem;
    }

    public override void Load() {
      base.Load();

      ShellLayoutView shellView = _rootWorkItem.Items.AddNew<ShellLayoutView>();

      _rootWorkItem.Workspaces["LayoutWorkspace"].Show(shellView);

      // ParentForm is read only after Show, once the view sits inside the workspace's form.
      WindowWorkspace ww = new WindowWorkspace(shellView.ParentForm);
      _rootWorkItem.Workspaces.Add(ww, "ModalWindows");
    }
  }

}
