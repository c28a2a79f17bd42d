using torneTec.SystemDesk.ComponentFoundation;
using torneTec.SystemDesk.Components.DialogManager.Internal;
using torneTec.SystemDesk.Components.Pool;
using torneTec.SystemDesk.DialogFoundationWPF.ViewModelBase;
using torneTec.SystemDesk.DomainDialogs.EntityFoundation.Controls;

namespace torneTec.SystemDesk.Components
{
    /// <summary>
    /// Encapsulates the DialogManagerComponent and provides ShowDialog() to open dialogs.
    /// </summary>
    public class DialogManagerComponent : ComponentBase
    {
        private DialogManagerPart dialogManagerPart;

        /// <summary>
        /// Provides the DialogManager interface
        /// </summary>
        public DialogManagerPort PpDialogManager
        {
            // Every call returns the same lazily created port, so a connection made on it is seen
            // by all callers.
            get { return DialogManagerPort.GetInstance(); }
        }

        /// <summary>
        /// Requires BarKeeper interface
        /// </summary>
        public BarKeeperPort RpBarKeeper
        {
            get { return BarKeeperPort.GetInstance(); }
        }

        protected override void ConnectProvidedInternal() { }

        protected override void ConnectRequiredInternal() { }

        protected override void CreateMultiPorts() { }

        protected override void CreateParts()
        {
            // dialogManagerPart is only assigned here, and InitializeComponents uses it, so parts
            // must be created before components are initialized.
            this.dialogManagerPart = this.CreateIncludedComponentPart<DialogManagerPart, IDialogManager>();
        }

        public override void InitializeComponents()
        {
            // The mapping is built before the part is handed to EntityPropertyEditor, so the
            // editor can only reach it once the entity types are known.
            dialogManagerPart.LoadDialogAssemblies();
            EntityPropertyEditor.DialogManagerInstance = dialogManagerPart;
        }

        /// <summary>
        /// Provides the Interface for the DialogManager
        /// </summary>
        public class DialogManagerPort : MultiPort<IDialogManager>
        {
            private DialogManagerPort() { }

            private static DialogManagerPort instance;

            /// <summary>
            /// The private constructor makes this the only way to get a port, so there is one
            /// shared instance per port type.
            /// </summary>
            internal static DialogManagerPort GetInstance()
            {
                if (instance is null)
                    instance = new DialogManagerPort();
                return instance;
            }

            /// <summary>
            /// The instance of the IDialogManager which provides the ShowDialog(..) function
            /// </summary>
            public IDialogManager DialogManager
            {
                get { return Interface0; }
            }
        }

        /// <summary>
        /// Provides the Interface for the BarKeeper
        /// </summary>
        public class BarKeeperPort : MultiPort<IBarKeeper>
        {
            private BarKeeperPort() { }

            private static BarKeeperPort instance;

            internal static BarKeeperPort GetInstance()
            {
                if (instance is null)
                    instance = new BarKeeperPort();
                return instance;
            }

            /// <summary>
            /// The BarKeeper functionality
            /// </summary>
            public IBarKeeper BarKeeper
            {
                get { return Interface0; }
            }
        }

        /// <summary>
        /// Provides the Interface for the Pool
        /// </summary>
        public class PoolPort : MultiPort<IPoolDialogHelper>
        {
            private PoolPort() { }

            private static PoolPort instance;

            internal static PoolPort GetInstance()
            {
                if (instance is null)
                    instance = new PoolPort();
                return instance;
            }

            /// <summary>
            /// The Pool functionality
            /// </summary>
            public IPoolDialogHelper Pool
            {
                get { return Interface0; }
            }
        }

        /// <summary>
        /// Provides the Interface for the ValidationManager
        /// </summary>
        public class ValidationManagerPort : MultiPort<IValidationManager>
        {
            private ValidationManagerPort() { }

            private static ValidationManagerPort instance;

            internal static ValidationManagerPort GetInstance()
            {
                if (instance is null)
                    instance = new ValidationManagerPort();
                return instance;
            }

            /// <summary>
            /// The ValidationManagerComponent functionality
            /// </summary>
            public IValidationManager ValidationManager
            {
                get { return Interface0; }
            }
        }
    }
}
