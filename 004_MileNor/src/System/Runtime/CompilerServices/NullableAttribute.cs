/*
 * Declares inside this assembly two attribute types that the C# compiler recognises by their full
 * names: the nullable-annotation attribute and the marker for embedded types. Defining them
 * locally lets code that refers to them compile here.
 */
using System;
using System.IO.Compression;
using System.Runtime.CompilerServices;
using Microsoft.Office.Interop.Visio;
using System.Windows.Forms;

namespace System.Runtime.CompilerServices
{
    //
    // Summary:
    //     Indicates the compiler will treat a reference type field or value type field (respectively)
    //     as non-nullable.
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Parameter | AttributeTargets.GenericParameter | AttributeTargets.ReturnValue, AllowMultiple = false, Inherited = false)]
    internal sealed class NullableAttribute : Attribute
    {
        /// <summary>
        /// Holds one flag per type in the annotated signature: 0 oblivious, 1 not-null, 2 nullable.
        /// The byte constructor wraps a single flag into a one-element array.
        /// </summary>
        public readonly byte[] NullableFlags;
        public NullableAttribute(byte a) { NullableFlags = new byte[] { a }; }
        public NullableAttribute(byte[] a) { NullableFlags = a; }
    }
}

namespace Microsoft.CodeAnalysis
{
    internal sealed class EmbeddedAttribute : Attribute { }
}
