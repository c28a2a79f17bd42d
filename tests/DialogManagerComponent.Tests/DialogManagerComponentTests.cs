/*
 * xUnit tests of DialogManagerComponent as a host uses it. xUnit builds a new instance of the
 * class for each test, so each test connects a fresh ElementPool and ValidationManager to the
 * static ports and starts a fresh component. The tests reach the component's dialog manager
 * through IDialogManager and, by a cast, through IDialogManagerWPF, the interface the dialogs call
 * back on. They check which elements have dialogs and view models, that OK puts the edited copy
 * into the pool while Cancel keeps the original, that a read-only parent affects only its child
 * dialog, and what Validate returns.
 */
using System.Linq;
using System.Windows.Forms;
using torneTec.SystemDesk.ComponentFoundation;
using torneTec.SystemDesk.Components.Pool;
using torneTec.SystemDesk.DialogFoundationWPF.ViewModelBase;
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
            // The providers are connected before Start, in the same order as in the host program.
            MultiPort<IPoolDialogHelper>.Connect(pool);
            MultiPort<IValidationManager>.Connect(new ValidationManager());
            component.Start();
        }

        private IDialogManager DialogManager
        {
            get { return component.PpDialogManager.DialogManager; }
        }

        // The dialog manager as the dialogs call back on it.
        private IDialogManagerWPF DialogManagerWPF
        {
            // This works only if the object behind IDialogManager also implements
            // IDialogManagerWPF; otherwise every test using this property throws
            // InvalidCastException.
            get { return (IDialogManagerWPF)DialogManager; }
        }

        private ValueObject AddToPool(ValueObject element)
        {
            pool.Add(element);
            return element;
        }

        private object[] PoolElements()
        {
            // Elements come back in the order of the AddToPool calls; an element taken over on OK
            // keeps its index, which the tests below rely on.
            return pool.QueryElements<ValueObject>(true).Cast<object>().ToArray();
        }

        [Fact]
        public void StartProvidesTheDialogManagerToThePortAndTheEditor()
        {
            Assert.Same(DialogManager, EntityPropertyEditor.DialogManagerInstance);
            // The element was never added to the pool, so it is the element's type that decides
            // whether a dialog exists.
            Assert.True(DialogManager.ExistsDialog(new ValueObject { Name = "Speed" }));
        }

        [Fact]
        public void ADialogExistsForTheModelElementsOnly()
        {
            Assert.True(DialogManager.ExistsDialog(new ValueObject()));
            Assert.True(DialogManager.ExistsDialog(new Data64()));
            Assert.False(DialogManager.ExistsDialog("Speed"));
            // Neither a string nor null is a model element; null must give false rather than
            // throw.
            Assert.False(DialogManager.ExistsDialog(null));
        }

        [Fact]
        public void TheViewModelOfTheMostSpecialEntityIsGivenAsANewClone()
        {
            // Data64 derives from ValueObject, so both exported view models fit it; the one
            // exported for Data64 itself is expected.
            var data64ViewModel = DialogManagerWPF.GetViewModelForBaseElement(new Data64());

            Assert.Equal("Data64ViewModel", data64ViewModel.GetType().Name);
            Assert.Equal("ValueObjectViewModel", DialogManagerWPF.GetViewModelForBaseElement(new ValueObject()).GetType().Name);
            // Each request gives a new view model, so state such as IsReadOnly does not carry over
            // to the next dialog.
            Assert.NotSame(data64ViewModel, DialogManagerWPF.GetViewModelForBaseElement(new Data64()));
        }

        [Fact]
        public void APoolElementIsEditedAsACopyThatThePoolTakesOnOKOnly()
        {
            var valid = AddToPool(new ValueObject { Name = "Speed" });
            var empty = AddToPool(new ValueObject { Name = "" });

            // The name is not empty and the view model is not read-only, so the dialog gives OK.
            Assert.Equal(DialogResult.OK, DialogManager.ShowDialog(valid));
            Assert.Equal(DialogResult.Cancel, DialogManager.ShowDialog(empty));
            // A string has no dialog, which gives Cancel rather than an exception.
            Assert.Equal(DialogResult.Cancel, DialogManager.ShowDialog("Speed"));

            var elements = PoolElements();
            // After OK the pool holds the edited copy at the original's index, with the same name;
            // after Cancel the original stays.
            Assert.NotSame(valid, elements[0]);
            Assert.Equal("Speed", ((ValueObject)elements[0]).Name);
            Assert.Same(empty, elements[1]);
        }

        [Fact]
        public void AData64IsEditedInPlace()
        {
            var data64 = AddToPool(new Data64 { Name = "Raw" });

            // Data64ViewModel asks for no clone, so after OK the pool still holds the very same
            // element, and only that one.
            Assert.Equal(DialogResult.OK, DialogManager.ShowDialog(data64));
            Assert.Same(data64, Assert.Single(PoolElements()));
        }

        [Fact]
        public void AReadOnlyParentMakesOnlyItsChildDialogReadOnly()
        {
            var element = AddToPool(new ValueObject { Name = "Speed" });
            var parent = DialogManagerWPF.GetViewModelForBaseElement(element);
            // Only this view model instance becomes read-only, because the next request clones a
            // fresh one.
            parent.IsReadOnly = true;

            Assert.Equal(DialogResult.Cancel, DialogManagerWPF.ShowDialog(element, parent));
            // Without the read-only parent the same element gives OK again, so read-only passed
            // only to the child dialog.
            Assert.Equal(DialogResult.OK, DialogManager.ShowDialog(element));
        }

        [Fact]
        public void TheDialogsReachThePoolThroughTheDialogManager()
        {
            var original = AddToPool(new ValueObject { Name = "Speed" });
            var other = AddToPool(new ValueObject { Name = "Length" });

            // Copying records the copy as the open dialog's edit of the original, which the next
            // lines map back and merge.
            var copy = Assert.Single(DialogManagerWPF.CopyElementsToDialog(new object[] { original }));

            Assert.NotSame(original, copy);
            Assert.Same(original, DialogManagerWPF.GetOriginalForPrefetch(copy));
            // An object that was never copied has no original, which gives null.
            Assert.Null(DialogManagerWPF.GetOriginalForPrefetch("Speed"));
            // The query shows the uncommitted copy in place of the original, keeping pool order,
            // before any OK.
            Assert.Equal(new[] { copy, other }, DialogManagerWPF.QueryElements<ValueObject>());
        }

        [Fact]
        public void ValidateGivesTheElementsMessagesWithoutTheSummary()
        {
            // The validation manager wraps errors in a summary message; only its one child, the
            // ValueObject error, comes back.
            var message = Assert.Single(DialogManagerWPF.Validate(new ValueObject { Name = "" }));

            Assert.Equal("ValueObject", message.Message.ModuleName);
            // A valid element gives a summary with no children, so the list is empty rather than
            // null.
            Assert.Empty(DialogManagerWPF.Validate(new ValueObject { Name = "Speed" }));
            // A non-element gives null, not an empty list, so callers iterating the result must
            // expect null.
            Assert.Null(DialogManagerWPF.Validate("Speed"));
        }
    }
}
