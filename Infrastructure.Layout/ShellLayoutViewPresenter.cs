/*
 * Presenter for the shell layout view: once a view is set it registers the view's menu, status and
 * toolbar strips as extension sites, shows status-update text, and closes the parent form on file
 * exit.
 */
using System.Windows.Forms;
using CABCommand.Infrastructure.Interface;
using CABCommand.Infrastructure.Interface.Constants;
using Microsoft.Practices.CompositeUI.EventBroker;

namespace CABCommand.Infrastructure.Layout {
  public class ShellLayoutViewPresenter : Presenter<ShellLayoutView> {
    protected override void OnViewSet() {
      WorkItem.UIExtensionSites.RegisterSite("MainMenu", View.MainMenuStrip);
      WorkItem.UIExtensionSites.RegisterSite("MainStatus", View.MainStatusStrip);
      WorkItem.UIExtensionSites.RegisterSite("MainToolbar", View.MainToolbarStrip);
    }

    /// <summary>
    /// ThreadOption.UserInterface lets the handler touch the status strip even when the topic is
    /// fired off the UI thread.
    /// </summary>
    [EventSubscription(EventTopicNames.StatusUpdate, ThreadOption.UserInterface)]
    public void StatusUpdateHandler(object sender, EventArgs<string> e) {
      View.SetStatusLabel(e.Data);
    }

    public void OnFileExit() {
      View.ParentForm.Close();
    }

  }
}
