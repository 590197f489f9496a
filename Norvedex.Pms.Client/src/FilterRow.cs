namespace Norvedex.Pms.Client {
    using System.Windows.Forms;

    public partial class FilterRow : UserControl {
    }
}
