/*
 * Declares a cloneable contract that also reports an integer hash of its serialized properties.
 */
using System;

namespace Candlelight
{
    public interface IPropertyBackingFieldCompatible : ICloneable
    {
        int GetSerializedPropertiesHash();
    }
}
