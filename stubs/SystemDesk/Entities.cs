// Stands in for SystemDesk: the model elements, a general one and a special one.
using System;

namespace torneTec.SystemDesk.Entities.EntityFoundation.Core
{
    public interface IBaseElement
    {
    }

    public interface IEntityId
    {
    }

    public class ValueObject : IBaseElement, IEntityId, ICloneable
    {
        public string Name { get; set; }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }

    public class Data64 : ValueObject
    {
    }
}
