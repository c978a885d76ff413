// Stand-in of Unity's SerializeField attribute (no engine here): Instantiate copies the fields
// that carry it, as Unity's serializer does.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}
