using System;
using System.Collections;
using torneTec.SystemDesk.Components.Properties;
using torneTec.SystemDesk.Components;
using torneTec.SystemDesk.ComponentFoundation;
using torneTec.SystemDesk.Core.Logging;
using torneTec.SystemDesk.Core.Messages;
using torneTec.SystemDesk.DialogFoundationWPF.DialogBase.Helper;
using torneTec.SystemDesk.DomainDialogs.EntityFoundation.Controls;
using torneTec.SystemDesk.Entities.EntityFoundation.Core;
using torneTec.SystemDesk.DialogFoundationWPF.ViewModelBase;
using System.Collections.Generic;
using System.Linq;
using torneTec.SystemDesk.Core;
using System.Windows;
using System.Windows.Interop;
using torneTec.SystemDesk.Components.DialogManager.Messages;
using torneTec.SystemDesk.Components.Pool;
using System.Windows.Forms;

namespace torneTec.SystemDesk.Components.DialogManager.Internal
{
    /// <summary>
    /// Encapsulates the DialogManager Functionality.
    /// Provides the methods to open dialogs.
    /// </summary>
    internal class DialogManagerPart : ComponentPartBase<DialogManagerComponent>, IDialogManager, IDialogManagerWPF
    {
        private List<Lazy<IBaseViewModel, IEntityTypeAttribute>> WPFDialogAssemblies { get; set; }

        // Dictionary to cache already found view models for an entity
        private Dictionary<Type, IBaseViewModel> knownEntityToViewModelMap;
        private List<EntityTypeToViewModel> entityToViewModelList = new List<EntityTypeToViewModel>();

        private ILoggingMonitor loggingMonitor;

        /// <summary>
        /// Internal dummy class to simplify an anonymous union type for WPF collection, sortable.
        /// </summary>
        private class EntityTypeToViewModel : IComparable<EntityTypeToViewModel>
        {
            public Type EntityType { get; set; }

            /// <summary>
            /// Use it this way, keeping lazy will initialize the dll when viewmodelobject will be used.
            /// </summary>
            private Lazy<IBaseViewModel, IEntityTypeAttribute> entityToViewModelLazy;

            /// <summary>
            /// Holds the pointer to ViewmodelObject, Loaded on first use of viewmodelobject property.
            /// </summary>
            public IBaseViewModel ViewModel
            {
                get
                {
                    return entityToViewModelLazy.Value;
                }
            }

            public EntityTypeToViewModel(Type entityType, Lazy<IBaseViewModel, IEntityTypeAttribute> entityToViewModelLazy)
            {
                this.entityToViewModelLazy = entityToViewModelLazy;
                this.EntityType = entityType;
            }

            /// <summary>
            /// Sorting puts more specific entity types before their bases, because lookup takes the
            /// first assignable entry. A type sorts before its own base. Any other pair is ordered
            /// by CountBaseTypes, larger count first.
            /// </summary>
            public int CompareTo(EntityTypeToViewModel other)
            {
                // Equals?
                if (other.EntityType == this.EntityType)
                {
                    return 0;
                }

                // if his base is the other.Entitytype return -1
                if (other.EntityType.IsAssignableFrom(this.EntityType)) 
                {
                    return -1;
                }
                // otherwise the type with more base types first, so that unrelated types keep the order consistent
                return CountBaseTypes(other.EntityType).CompareTo(CountBaseTypes(this.EntityType));
            }

            // A derived type has all base types and interfaces of its base, and its base besides.
            private static int CountBaseTypes(Type entityType)
            {
                // Worked example: for class C : B with one interface I, where B derives directly
                // from object, the count is 1 interface + B + object = 3. For B the count is 1, so
                // C sorts first.
                var count = entityType.GetInterfaces().Length;
                for (var baseType = entityType.BaseType; !(baseType is null); baseType = baseType.BaseType)
                {
                    count++;
                }
                return count;
            }
        }

        public DialogManagerPart()
        {
            knownEntityToViewModelMap = new Dictionary<Type, IBaseViewModel>();
        }

        internal void LoadDialogAssemblies()
        {
            WPFDialogAssemblies = ExtensionLoader.LoadExtensions<IBaseViewModel, IEntityTypeAttribute>(Resources.DialogsFolder + @"\*.dll", null).ToList();

            // mapping of editors to the entitytypes. Might be more than one entity for Editor.
            foreach (var dialogAssembly in WPFDialogAssemblies)
            {
                // One export may list several entity types. Each type gets its own entry, and all
                // of them share the export's Lazy, so they resolve to one view model instance.
                foreach (var entityType in dialogAssembly.Metadata.EntityType)
                {
                    entityToViewModelList.Add(new EntityTypeToViewModel(entityType, dialogAssembly));
                }
            }
            // entitytpe mapping sorted in the way that basic entity is e.g. ValueObject in the last position,
            // and special entities likes DATA64 are at the first position so that entities can be assigned to the right editors.
            entityToViewModelList.Sort();

            // hack! this is required because if we first get the editor in the thread, while notificationhandling
            // possible if hidden control were ever called. Then the SD_Framework.Reset.xml was build as Ansi.. 
            var dummybasicgridcontrol = new BasicGridControl();
        }

        // Returns the viewmodel which can be assigned to the entity. (Entity -> Property of VM)
        private IBaseViewModel GetViewModelForAssignableEntityType(Type dataObjectType)
        {
            if (dataObjectType is null)
                return null;
            IBaseViewModel viewModelObject;
            if (knownEntityToViewModelMap.TryGetValue(dataObjectType,out viewModelObject))
                return viewModelObject;

            // The first match wins. This depends on the sort in LoadDialogAssemblies putting
            // derived types ahead of their bases.
            foreach (var item in entityToViewModelList)
            {
                if (item.EntityType.IsAssignableFrom(dataObjectType))
                {
                    // The cache holds the shared view model from the Lazy, not a copy. Callers
                    // clone it before use. Types with no match are not cached and are scanned
                    // again on every call.
                    knownEntityToViewModelMap.Add(dataObjectType, item.ViewModel); // save it for better lookup
                    return item.ViewModel;
                }
            }
            return null;
        }

        private void Application_Idle(object sender, EventArgs e)
        {
            System.Windows.Forms.Application.Idle -= Application_Idle;

            // Dispose the LoggingMonitor if there is one left from stopping
            if (!ReferenceEquals(loggingMonitor, null))
            {
                ((IDisposable)loggingMonitor).Dispose();
                loggingMonitor = null;
            }
        }

        #region IDialogManager Members

        /// <summary>
        /// Gets an clone of the viewmodel handling the queried BaseElement.
        /// </summary>
        /// <param name="baseElement">The base element for the requested viewmodel.</param>
        /// <returns>the viewmodel object.</returns>
        public IBaseViewModel GetViewModelForBaseElement(object baseElement)
        {
            // Callers get a clone, so changes they make never reach the cached view model.
            return (IBaseViewModel)((ICloneable)GetViewModelForAssignableEntityType(baseElement.GetType())).Clone();
        }

        public void DeleteViewModels()
        {
            knownEntityToViewModelMap = null;
            WPFDialogAssemblies = null;
            entityToViewModelList = null;
        }

        /// <summary>
        /// Opens an Editor (Dialog) for the given Entity
        /// </summary>
        /// <param name="data">The element to edit</param>
        /// <returns></returns>
        public DialogResult ShowDialog(object data)
        {
            return ShowDialog(data, null); // No Parents
        }

        public DialogResult ShowDialog(object data, IBaseViewModel parentViewModel)
        {
            // data must not be null, because its runtime type selects the view model.
            var viewModelObject = GetViewModelForAssignableEntityType(data.GetType());
            if (viewModelObject is null)
                return DialogResult.Cancel; // message error

            // The clone keeps the read-only flag and dialog state off the cached view model shared
            // by all later dialogs.
            viewModelObject = (IBaseViewModel)((ICloneable)viewModelObject).Clone();
            // A read-only parent forces the child dialog to be read-only. A writable parent, or
            // none, leaves the clone's own setting.
            if (!ReferenceEquals(parentViewModel, null) && parentViewModel.IsReadOnly)
            {
                viewModelObject.IsReadOnly = true;
            }

            // Pool elements whose view model asks for it are edited on a copy from the pool.
            // OKDialog commits the copy and CancelDialog discards it.
            if (data is IBaseElement && viewModelObject.HasElementToBeCloned)
            {
                var pool = DialogManagerComponent.PoolPort.GetInstance().Pool;
                var clonedElement = pool.OpenDialog((IBaseElement) data,
                    null); //if we reedited elements, we have to change that

                // The monitor is disposed in OnComponentDispatcherThreadIdle the first time the
                // thread goes idle after this point.
                loggingMonitor = LoggingMonitor.GetInstance<PerformanceLoggingMonitor>("Open dialog '" + data + "'");
                ComponentDispatcher.ThreadIdle += OnComponentDispatcherThreadIdle;
                var dialogResult = viewModelObject.ShowDialog(clonedElement, this, parentViewModel);
                // Any result other than true, including no result, is treated as Cancel and rolls
                // the pool copy back.
                if (dialogResult == true)
                {
                    pool.OKDialog();
                    return DialogResult.OK;
                }
                else
                {
                    pool.CancelDialog();
                    return DialogResult.Cancel;
                }
            }
            else
            {
                loggingMonitor = LoggingMonitor.GetInstance<PerformanceLoggingMonitor>("Open dialog '" + data + "'");
                ComponentDispatcher.ThreadIdle += OnComponentDispatcherThreadIdle;
                var dialogResult = viewModelObject.ShowDialog(data, this, parentViewModel);
                if (dialogResult == true)
                {
                    return DialogResult.OK;
                }
                else
                {
                    return DialogResult.Cancel;
                }

            }
        }

        public bool ExistsDialog(object data)
        {
            // Null data has no dialog.
            if (!ReferenceEquals(data, null))
            {
                var viewModelObject = GetViewModelForAssignableEntityType(data.GetType()); //if the object is null there is no dialog for this object
                if (!ReferenceEquals(viewModelObject, null))
                    return true;
            }


            return false;
        }

        public void AttatchToMainForm(System.Windows.Window dialog)
        {
            Component.RpBarKeeper.BarKeeper.AttachToMainForm(dialog);
        }

        public object GetOriginalForPrefetch(object element)
        {
            var pool = DialogManagerComponent.PoolPort.GetInstance().Pool;

            // Returns null when element is not an IBaseElement or no pool is connected.
            if (element is IBaseElement && pool is object)
                return pool.GetOriginalForPrefetch(element as IBaseElement);
            return null;
        }

        public IEnumerable<TInterface> QueryElements<TInterface>() 
            where TInterface : class, IBaseElement, IEntityId
        {
            var pool = DialogManagerComponent.PoolPort.GetInstance().Pool;

            // With no pool connected the result is null, not an empty sequence.
            if (pool != null)
            {
                return pool.MergeElementsFromDialogIntoList<TInterface>((IEnumerable<TInterface>)((IPoolGetObject)pool).QueryElements<TInterface>(true));
            }

            return null;
        }

        public IEnumerable<object> CopyElementsToDialog(IEnumerable<object> elements)
        {
            var pool = DialogManagerComponent.PoolPort.GetInstance().Pool;

            if (pool != null)
            {
                return pool.CopyElementsToDialog<object>(elements);
            }

            return null;
        }

        public IList<ValidationMessage> Validate(object element)
        {
            IList<ValidationMessage> validationMessages = new List<ValidationMessage>();

            IValidationManager validationManager;
            IList<RawMessage> rawMessages;

            // Input that is not an IBaseElement gives null rather than an empty list.
            if (element is IBaseElement baseElement)
            {
                validationManager = DialogManagerComponent.ValidationManagerPort.GetInstance().ValidationManager;
                rawMessages = new List<RawMessage>();
                validationManager.ValidateDialog(baseElement, ref rawMessages);
                this.GetMessagesFromValidationResult(rawMessages, validationMessages);
                return validationMessages;
            }

            return null;
        }

        /// <summary>
        /// Walks the message tree depth first, adding each parent before its children. Messages
        /// from ValidationManager itself are skipped, but their child messages are still collected.
        /// </summary>
        private void GetMessagesFromValidationResult(IList<RawMessage> rawMessages, IList<ValidationMessage> validationMessages)
        {
            foreach (RawMessage rawMessage in rawMessages)
            {
                if (rawMessage.ModuleName != "ValidationManager")
                {
                    validationMessages.Add(new ValidationMessage(rawMessage));
                }

                if (rawMessage.ChildMessages is IList<RawMessage> messages)
                {
                    this.GetMessagesFromValidationResult(messages, validationMessages);
                }
            }
        }

        #endregion

        private void OnComponentDispatcherThreadIdle(object sender, EventArgs e)
        {
            // Unsubscribing first makes each subscription made in ShowDialog fire only once.
            System.Windows.Interop.ComponentDispatcher.ThreadIdle -= OnComponentDispatcherThreadIdle;

            // Dispose the LoggingMonitor if there is one left from stopping
            if (!ReferenceEquals(loggingMonitor, null))
            {
                ((IDisposable)loggingMonitor).Dispose();
                loggingMonitor = null;
            }
        }
    }
}
