// Stands in for SystemDesk: the component foundation that creates, starts and wires its components.
namespace torneTec.SystemDesk.ComponentFoundation
{
    public abstract class ComponentBase
    {
        protected abstract void ConnectProvidedInternal();

        protected abstract void ConnectRequiredInternal();

        protected abstract void CreateMultiPorts();

        protected abstract void CreateParts();

        public abstract void InitializeComponents();

        protected TPart CreateIncludedComponentPart<TPart, TInterface>()
            where TPart : ComponentPartBase, TInterface, new()
        {
            var part = new TPart();
            part.OwnerComponent = this;
            MultiPort<TInterface>.Connect(part);
            return part;
        }

        public void Start()
        {
            CreateMultiPorts();
            CreateParts();
            ConnectProvidedInternal();
            ConnectRequiredInternal();
            InitializeComponents();
        }
    }

    public abstract class ComponentPartBase
    {
        internal ComponentBase OwnerComponent;
    }

    public abstract class ComponentPartBase<TComponent> : ComponentPartBase
        where TComponent : ComponentBase
    {
        public TComponent Component
        {
            get { return (TComponent)OwnerComponent; }
        }
    }

    public abstract class MultiPort<TInterface>
    {
        private static TInterface provider;

        public static void Connect(TInterface provider)
        {
            MultiPort<TInterface>.provider = provider;
        }

        protected TInterface Interface0
        {
            get { return provider; }
        }
    }
}
