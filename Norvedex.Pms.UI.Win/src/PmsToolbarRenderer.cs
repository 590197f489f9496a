using System.Windows.Forms;

namespace Norvedex.Pms.UI.Win
{
    /// <summary>The look of the client's toolbars: the professional renderer, flat, without the
    /// rounded border line.</summary>
    public class PmsToolbarRenderer : ToolStripProfessionalRenderer
    {
        public static readonly ToolStripRenderer Instance = new PmsToolbarRenderer();

        private PmsToolbarRenderer()
        {
            RoundedEdges = false;
        }

        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
        {
        }
    }
}
