// Stands in for SystemDesk: the WPF dialog foundation and the controls of its domain dialogs.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using torneTec.SystemDesk.Core.Messages;
using torneTec.SystemDesk.Entities.EntityFoundation.Core;

namespace torneTec.SystemDesk.DialogFoundationWPF.DialogBase.Helper
{
    public interface IEntityTypeAttribute
    {
        IEnumerable<Type> EntityType { get; }
    }
}

namespace torneTec.SystemDesk.DialogFoundationWPF.ViewModelBase
{
    public interface IBaseViewModel
    {
        bool IsReadOnly { get; set; }

        bool HasElementToBeCloned { get; }

        bool? ShowDialog(object element, IDialogManagerWPF dialogManager, IBaseViewModel parentViewModel);
    }

    public interface IDialogManagerWPF
    {
        IBaseViewModel GetViewModelForBaseElement(object baseElement);

        DialogResult ShowDialog(object data, IBaseViewModel parentViewModel);

        object GetOriginalForPrefetch(object element);

        IEnumerable<TInterface> QueryElements<TInterface>()
            where TInterface : class, IBaseElement, IEntityId;

        IEnumerable<object> CopyElementsToDialog(IEnumerable<object> elements);

        IList<ValidationMessage> Validate(object element);
    }

    public class ValidationMessage
    {
        public ValidationMessage(RawMessage message)
        {
            Message = message;
        }

        public RawMessage Message { get; }
    }
}

namespace torneTec.SystemDesk.DomainDialogs.EntityFoundation.Controls
{
    using torneTec.SystemDesk.Components;

    public static class EntityPropertyEditor
    {
        public static IDialogManager DialogManagerInstance { get; set; }
    }

    public class BasicGridControl
    {
    }
}
