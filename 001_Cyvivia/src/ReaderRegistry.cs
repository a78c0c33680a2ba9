/*
 * Runs the license verification once, on the first call to EnsureInitialized, using double-checked
 * locking.
 */
using System.Diagnostics;
using System.Security;

internal class ReaderRegistry
{
    static bool ensure_loaded_called;
    static readonly object ensure_loaded_lock = new object();

    [DebuggerNonUserCode, SecuritySafeCritical]
    internal static void EnsureInitialized(object stamp)
    {
        if (ensure_loaded_called == false)
        {
            lock (ensure_loaded_lock)
            {
                if (ensure_loaded_called == false) 
                {                        
                    LicenseChecker.Current.Verify();
                    // The flag is set only after Verify returns, so if Verify throws, the next
                    // call tries again.
                    ensure_loaded_called = true;
                }
            }
        }
    }
}
