// Stands in for SystemDesk: the interfaces of its components, its validation manager and its element pool.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using torneTec.SystemDesk.Core.Messages;
using torneTec.SystemDesk.Entities.EntityFoundation.Core;

namespace torneTec.SystemDesk.Components
{
    public interface IDialogManager
    {
        DialogResult ShowDialog(object data);

        bool ExistsDialog(object data);

        void DeleteViewModels();
    }

    public interface IBarKeeper
    {
        void AttachToMainForm(System.Windows.Window dialog);
    }

    public interface IValidationManager
    {
        void ValidateDialog(IBaseElement element, ref IList<RawMessage> messages);
    }

    public class ValidationManager : IValidationManager
    {
        public void ValidateDialog(IBaseElement element, ref IList<RawMessage> messages)
        {
            var summary = new RawMessage { ModuleName = "ValidationManager" };
            if (element is ValueObject valueObject && string.IsNullOrEmpty(valueObject.Name))
            {
                var error = new ErrorMessage { ModuleName = "ValueObject" };
                error.AddParameter("The name of the ValueObject is empty.");
                summary.ChildMessages.Add(error);
            }
            messages.Add(summary);
        }
    }
}

namespace torneTec.SystemDesk.Components.Pool
{
    public interface IPoolDialogHelper
    {
        object OpenDialog(IBaseElement element, IEnumerable<IBaseElement> reeditedElements);

        void OKDialog();

        void CancelDialog();

        object GetOriginalForPrefetch(IBaseElement element);

        IEnumerable<T> MergeElementsFromDialogIntoList<T>(IEnumerable<T> elements);

        IEnumerable<T> CopyElementsToDialog<T>(IEnumerable<T> elements);
    }

    public interface IPoolGetObject
    {
        IEnumerable QueryElements<T>(bool includeDerivedTypes);
    }

    public class ElementPool : IPoolDialogHelper, IPoolGetObject
    {
        private readonly List<IBaseElement> elements = new List<IBaseElement>();

        // The open dialog's edit: each original with its copy.
        private readonly Dictionary<IBaseElement, object> copies = new Dictionary<IBaseElement, object>();

        public void Add(IBaseElement element)
        {
            elements.Add(element);
        }

        public object OpenDialog(IBaseElement element, IEnumerable<IBaseElement> reeditedElements)
        {
            copies.Clear();
            return CopyToDialog(element);
        }

        public IEnumerable<T> CopyElementsToDialog<T>(IEnumerable<T> elements)
        {
            return elements.Select(element => (T)CopyToDialog((IBaseElement)element)).ToList();
        }

        public object GetOriginalForPrefetch(IBaseElement element)
        {
            return copies.FirstOrDefault(pair => ReferenceEquals(pair.Value, element)).Key;
        }

        public IEnumerable<T> MergeElementsFromDialogIntoList<T>(IEnumerable<T> elements)
        {
            return elements.Select(element => copies.TryGetValue((IBaseElement)element, out var copy) ? (T)copy : element).ToList();
        }

        public void OKDialog()
        {
            foreach (var pair in copies)
            {
                var index = elements.IndexOf(pair.Key);
                if (index >= 0)
                {
                    elements[index] = (IBaseElement)pair.Value;
                }
            }
            copies.Clear();
        }

        public void CancelDialog()
        {
            copies.Clear();
        }

        public IEnumerable QueryElements<T>(bool includeDerivedTypes)
        {
            return elements.OfType<T>().ToList();
        }

        private object CopyToDialog(IBaseElement element)
        {
            var copy = ((ICloneable)element).Clone();
            copies[element] = copy;
            return copy;
        }
    }
}
