using torneTec.SystemDesk.ComponentFoundation;
using torneTec.SystemDesk.Components.Pool;
using torneTec.SystemDesk.DomainDialogs.EntityFoundation.Controls;
using torneTec.SystemDesk.Entities.EntityFoundation.Core;
using Xunit;

namespace torneTec.SystemDesk.Components.Tests
{
    // The ports and the property editor are static: the tests of the component run one after another.
    [Collection("DialogManagerComponent")]
    public class DialogManagerComponentTests
    {
        private readonly ElementPool pool = new ElementPool();
        private readonly DialogManagerComponent component = new DialogManagerComponent();

        public DialogManagerComponentTests()
        {
            MultiPort<IPoolDialogHelper>.Connect(pool);
            MultiPort<IValidationManager>.Connect(new ValidationManager());
            component.Start();
        }

        [Fact]
        public void StartProvidesTheDialogManagerToThePortAndTheEditor()
        {
            var dialogManager = component.PpDialogManager.DialogManager;

            Assert.Same(dialogManager, EntityPropertyEditor.DialogManagerInstance);
            Assert.True(dialogManager.ExistsDialog(new ValueObject { Name = "Speed" }));
        }
    }
}
