// Stand-in for the Il2CppDumper dummy attribute assembly (Il2CppDummyDll): the attributes a dump puts on
// decompiled members to record where they lived in the native build. They carry their strings and nothing else.
// AttributeAttribute is written [Attribute(...)]: with `using System;` also in scope the compiler still picks it,
// because System.Attribute is abstract and so not usable as an attribute.
using System;

namespace Il2CppDummyDll
{
    /// <summary>Native address of a method: RVA, file offset, virtual address and, for virtual methods, vtable slot.</summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public class AddressAttribute : Attribute
    {
        public string RVA;
        public string Offset;
        public string VA;
        public string Slot;
    }

    /// <summary>An attribute that the dump could not rebuild: its type name and where its constructor lives.</summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class AttributeAttribute : Attribute
    {
        public string Name;
        public string RVA;
        public string Offset;
    }

    /// <summary>Byte offset of a field inside its object.</summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class FieldOffsetAttribute : Attribute
    {
        public string Offset;
    }
}
