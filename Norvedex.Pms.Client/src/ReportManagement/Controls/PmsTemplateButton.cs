namespace Norvedex.Pms.Client.ReportManagement.Controls
{
    /// <summary>
    /// The report forms' OK button: a split button whose menu lists the templates of its
    /// TemplateType and raises Activated with the chosen one (all in PmsTemplateButtonBase).
    /// </summary>
    public class PmsTemplateButton : PmsTemplateButtonBase
    {
    }
}
