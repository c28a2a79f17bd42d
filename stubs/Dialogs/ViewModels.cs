// Stands in for SystemDesk's WPF dialog assemblies: the dialogs of the two model elements and of other elements, their window and its user.
using System;
using System.ComponentModel.Composition;
using torneTec.SystemDesk.DialogFoundationWPF.ViewModelBase;
using torneTec.SystemDesk.Entities.EntityFoundation.Core;

namespace torneTec.SystemDesk.Dialogs
{
    public abstract class ViewModel : IBaseViewModel, ICloneable
    {
        public bool IsReadOnly { get; set; }

        public abstract bool HasElementToBeCloned { get; }

        // The user presses OK where the dialog may be edited and the element is valid.
        public bool? ShowDialog(object element, IDialogManagerWPF dialogManager, IBaseViewModel parentViewModel)
        {
            var messages = dialogManager.Validate(element);
            return !IsReadOnly && (messages is null || messages.Count == 0);
        }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }

    [Export(typeof(IBaseViewModel))]
    [ExportMetadata("EntityType", typeof(ValueObject), IsMultiple = true)]
    public class ValueObjectViewModel : ViewModel
    {
        public override bool HasElementToBeCloned
        {
            get { return true; }
        }
    }

    public class Signal : IBaseElement
    {
    }

    public class Port : IBaseElement
    {
    }

    // The dialog of elements that are no value objects, declared between the other two so that loading sorts unrelated types.
    [Export(typeof(IBaseViewModel))]
    [ExportMetadata("EntityType", typeof(Signal), IsMultiple = true)]
    [ExportMetadata("EntityType", typeof(Port), IsMultiple = true)]
    public class ElementViewModel : ViewModel
    {
        public override bool HasElementToBeCloned
        {
            get { return false; }
        }
    }

    [Export(typeof(IBaseViewModel))]
    [ExportMetadata("EntityType", typeof(Data64), IsMultiple = true)]
    public class Data64ViewModel : ViewModel
    {
        public override bool HasElementToBeCloned
        {
            get { return false; }
        }
    }
}
