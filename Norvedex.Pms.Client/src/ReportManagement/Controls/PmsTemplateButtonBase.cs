/*
 * A split button that drops down a menu of report templates supplied by a ReportTemplateManager.
 * The menu is rebuilt from the manager each time it opens. Choosing a tagged item raises Activated
 * with a ReportTemplateTag carrying the template, index, manager and optional sub value. The
 * template type properties pass straight through to the manager.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Norvedex.Pms.Business;
using System.Drawing;
using Norvedex.Common.UI.Win;

namespace Norvedex.Pms.Client.ReportManagement.Controls
{
  public class PmsTemplateButtonBase : XSplitButton
  {
    protected ReportTemplateManager _templateManager;
    protected ContextMenuStrip _menu;
    protected Font _boldFont;

    [System.ComponentModel.Category("Action")]
    public event EventHandler<ReportMgmtEventArgs<ReportTemplateTag>> Activated;

    protected override void OnClick(EventArgs e)
    {
      // Any click opens the template menu just below the button instead of running a default
      // action.
      _menu.Show(this, new Point(0, Height),
                 ToolStripDropDownDirection.BelowRight);
    }

    public ReportTemplateManager TemplateManager { get { return _templateManager; } }

    public TemplateType TemplateType
    {
      get { return _templateManager.TemplateType; }
      set { _templateManager.TemplateType = value; }
    }
    public IList<TemplateType> TemplateTypes
    {
      get{ return _templateManager.TemplateTypes; }
      set{ _templateManager.TemplateTypes = value;}
    }
    public List<User> FolioSubTypes
    {
      get{ return _templateManager.FolioSubTypes; }
      set{ _templateManager.FolioSubTypes = value;}
    }

    public void ActivateTemplate(Template template, int index)
    {
      ActivateTemplate(template, index, null, null);
    }

    public void ActivateTemplate(Template template, int index, string subValueString, double? subValueId)
    {
      // Packs the selection into a tag and closes the menu before raising Activated. With no
      // subscribers, only the close happens.
      ReportTemplateTag tag = new ReportTemplateTag();
      tag.Template = template;
      tag.Index = index;
      tag.Manager = _templateManager;
      tag.SubValueString = subValueString;
      tag.SubValueId = subValueId;
      _menu.Close();

      if (Activated != null)
      {
        Activated(this, new ReportMgmtEventArgs<ReportTemplateTag>(tag));
      }
    }

    public PmsTemplateButtonBase()
    {
      _templateManager = new ReportTemplateManager();
      _menu = new ContextMenuStrip();
      _menu.Opening += new System.ComponentModel.CancelEventHandler(_menu_Opening);
      _menu.ItemClicked += new ToolStripItemClickedEventHandler(_menu_ItemClicked);
      // This placeholder is cleared and replaced by the real items each time the menu opens.
      _menu.Items.Add("dummy item to fix lame behaviour of not displaying menus when there are no items");
      ContextMenuStrip = _menu;
    }

    protected void _menu_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
    {
      // Items without a Tag are ignored. Tagged items are cast to ReportTemplateTag and forwarded
      // with all their fields.
      if (e.ClickedItem.Tag != null)
      {
        ReportTemplateTag tag = (ReportTemplateTag)e.ClickedItem.Tag;

        ActivateTemplate(tag.Template, tag.Index, tag.SubValueString, tag.SubValueId);
      }
    }

    private void _menu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
    {
      _menu.Items.Clear();
      // Because the items are refilled on every opening, changes to the manager's template types
      // show up the next time the menu opens.
      _templateManager.FillMenu(_menu.Items, BoldFont, _menu_ItemClicked);
    }

    private Font BoldFont
    {
      get{
         // The bold font is made from the button's font on first use and cached; Dispose releases
         // it.
         if (_boldFont == null)
           _boldFont = new Font(this.Font, FontStyle.Bold); 
         return _boldFont;
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (_boldFont != null)
      {
        _boldFont.Dispose();
        _boldFont = null;
      }

      base.Dispose(disposing);
    }

  }
}
