/*
 * The shell's main view, which exposes its menu, toolbar and status strips to outside code and
 * sets the status text. File > Exit is passed on to a presenter created through [CreateNew]. That
 * presenter's setter hands this view back to it, which sets the presenter's View during injection.
 */
using System;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.WinForms;

namespace CABCommand.Infrastructure.Layout {
  /// <summary>
  /// The shell's layout: menu, toolbar and status strips around the "LeftWorkspace".
  /// </summary>
  public class ShellLayoutView : UserControl {
    private ShellLayoutViewPresenter _presenter;

    public ShellLayoutView() {
      InitializeComponent();
    }

    [CreateNew]
    public ShellLayoutViewPresenter Presenter {
      set {
        _presenter = value;
        _presenter.View = this;
      }
    }

    public MenuStrip MainMenuStrip {
      get { return _mainMenuStrip; }
    }

    public ToolStrip MainToolbarStrip {
      get { return _mainToolbarStrip; }
    }

    public StatusStrip MainStatusStrip {
      get { return _mainStatusStrip; }
    }

    public void SetStatusLabel(string text) {
      _statusLabel.Text = text;
    }

    private void OnFileExit(object sender, EventArgs e) {
      _presenter.OnFileExit();
    }

    /// <summary>
    /// The Fill workspace is added before the strips. WinForms docks the last-added controls first,
    /// so the menu and toolbar (docked Top by default) and the status strip (docked Bottom by
    /// default) take their edges, and the workspace fills the rest.
    /// </summary>
    private void InitializeComponent() {
      this._mainMenuStrip = new System.Windows.Forms.MenuStrip();
      this._fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this._exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this._mainToolbarStrip = new System.Windows.Forms.ToolStrip();
      this._mainStatusStrip = new System.Windows.Forms.StatusStrip();
      this._statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
      this._leftWorkspace = new Microsoft.Practices.CompositeUI.WinForms.DeckWorkspace();
      this._mainMenuStrip.SuspendLayout();
      this._mainStatusStrip.SuspendLayout();
      this.SuspendLayout();
      //
      // _mainMenuStrip
      //
      this._mainMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this._fileToolStripMenuItem});
      this._mainMenuStrip.Name = "_mainMenuStrip";
      //
      // _fileToolStripMenuItem
      //
      this._fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this._exitToolStripMenuItem});
      this._fileToolStripMenuItem.Name = "_fileToolStripMenuItem";
      this._fileToolStripMenuItem.Text = "&File";
      //
      // _exitToolStripMenuItem
      //
      this._exitToolStripMenuItem.Name = "_exitToolStripMenuItem";
      this._exitToolStripMenuItem.Text = "E&xit";
      this._exitToolStripMenuItem.Click += new System.EventHandler(this.OnFileExit);
      //
      // _mainToolbarStrip
      //
      this._mainToolbarStrip.Name = "_mainToolbarStrip";
      //
      // _mainStatusStrip
      //
      this._mainStatusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this._statusLabel});
      this._mainStatusStrip.Name = "_mainStatusStrip";
      //
      // _statusLabel
      //
      this._statusLabel.Name = "_statusLabel";
      this._statusLabel.Text = "Ready";
      //
      // _leftWorkspace
      //
      this._leftWorkspace.Dock = System.Windows.Forms.DockStyle.Fill;
      this._leftWorkspace.Name = "LeftWorkspace";
      //
      // ShellLayoutView
      //
      this.Controls.Add(this._leftWorkspace);
      this.Controls.Add(this._mainStatusStrip);
      this.Controls.Add(this._mainToolbarStrip);
      this.Controls.Add(this._mainMenuStrip);
      this.Name = "ShellLayoutView";
      this.Size = new System.Drawing.Size(800, 600);
      this._mainMenuStrip.ResumeLayout(false);
      this._mainMenuStrip.PerformLayout();
      this._mainStatusStrip.ResumeLayout(false);
      this._mainStatusStrip.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    private System.Windows.Forms.MenuStrip _mainMenuStrip;
    private System.Windows.Forms.ToolStripMenuItem _fileToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem _exitToolStripMenuItem;
    private System.Windows.Forms.ToolStrip _mainToolbarStrip;
    private System.Windows.Forms.StatusStrip _mainStatusStrip;
    private System.Windows.Forms.ToolStripStatusLabel _statusLabel;
    private Microsoft.Practices.CompositeUI.WinForms.DeckWorkspace _leftWorkspace;
  }
}
