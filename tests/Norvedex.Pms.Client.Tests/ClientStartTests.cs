using System.Linq;
using Norvedex.Common.UI.Win;
using Xunit;

namespace Norvedex.Pms.Client.Tests
{
    public class ClientStartTests
    {
        // On a database not yet activated, the client's first screen (ClientController.GetInitWizard)
        // is the initialization wizard built to lead from its introduction to the activation page;
        // building it reads the texts its designer keeps in InitializationWizard.resx.
        [Fact]
        public void WizardForANotActivatedDatabaseLeadsToActivation()
        {
            using (var form = InitializationWizard.StartAtActivation())
            {
                var wizard = form.Controls.OfType<XWizard>().Single();
                Assert.Equal("Welcome to MelleRix GT", wizard.SelectedPage.Text);
                Assert.Equal("Product Activation", wizard.SelectedPage.NextPage.Text);
            }
        }
    }
}
