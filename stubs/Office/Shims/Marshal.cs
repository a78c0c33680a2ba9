// Stands in for System.Runtime.InteropServices.Marshal inside each part (compiled into every part as
// an internal type, so that it takes the place of mscorlib's Marshal there): under Mono there is no
// COM, and the hosts' objects are the plain managed classes of stubs/Office, which the real
// Marshal.ReleaseComObject refuses ("Value must be a Com object"). Releasing one of them has nothing
// to free and gives 0; a real COM object and every other member go to mscorlib's Marshal.
using System;
using System.Reflection;

namespace System.Runtime.InteropServices
{
    internal static class Marshal
    {
        private static readonly Type Real = typeof(GCHandle).Assembly.GetType("System.Runtime.InteropServices.Marshal");

        private static object Call(string name, Type[] types, params object[] args)
        {
            try
            {
                return Real.GetMethod(name, types).Invoke(null, args);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        public static bool IsComObject(object o) => (bool)Call(nameof(IsComObject), new[] { typeof(object) }, o);

        public static int ReleaseComObject(object o) => IsComObject(o) ? (int)Call(nameof(ReleaseComObject), new[] { typeof(object) }, o) : 0;

        public static int FinalReleaseComObject(object o) => IsComObject(o) ? (int)Call(nameof(FinalReleaseComObject), new[] { typeof(object) }, o) : 0;

        /// <summary>
        /// The stand-in's class for PowerPoint's and Visio's class ids (there is no COM registry
        /// under Mono); other ids as Type.GetTypeFromCLSID gives them.
        /// </summary>
        public static Type GetTypeFromCLSID(Guid clsid)
        {
            switch (clsid.ToString().ToUpperInvariant())
            {
                case "91493441-5A91-11CF-8700-00AA0060263B": return Type.GetType("Microsoft.Office.Interop.PowerPoint.Application, Office", true);
                case "00021A20-0000-0000-C000-000000000046": return Type.GetType("Microsoft.Office.Interop.Visio.Application, Office", true);
                case "000D0A26-0000-0000-C000-000000000046": return Type.GetType("Microsoft.Office.Interop.Visio.InvisibleApp, Office", true);
                default: return Type.GetTypeFromCLSID(clsid);
            }
        }

        public static int ReadInt32(IntPtr ptr) => (int)Call(nameof(ReadInt32), new[] { typeof(IntPtr) }, ptr);

        public static int ReadInt32(IntPtr ptr, int ofs) => (int)Call(nameof(ReadInt32), new[] { typeof(IntPtr), typeof(int) }, ptr, ofs);

        public static IntPtr AllocHGlobal(int cb) => (IntPtr)Call(nameof(AllocHGlobal), new[] { typeof(int) }, cb);

        public static void FreeHGlobal(IntPtr hglobal) => Call(nameof(FreeHGlobal), new[] { typeof(IntPtr) }, hglobal);
    }
}
