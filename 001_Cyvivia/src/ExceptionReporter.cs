/*
 * Hands an exception to a handler found by reflection. The handler is the first type in
 * AssemblyHelper's namespace that has exactly one static non-public method returning Exception.
 * That method is bound to ExceptionHandler and queued on the current dispatcher at idle priority.
 * If no such type exists, the exception is thrown directly.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Threading;

internal class ExceptionReporter
{
    [DebuggerNonUserCode]
    public static void ReportException(Exception exception)
    {
        MethodInfo handlerMethod = null;
        string helpersNamespace = typeof(AssemblyHelper).Namespace;

        foreach (Type type in typeof(ExceptionReporter).Assembly.GetTypes())
        {
            if (type.Namespace == helpersNamespace)
            {
                MethodInfo[] methods = type.GetMethods(BindingFlags.Static | BindingFlags.NonPublic);
                if (methods.Length == 1 && methods[0].ReturnType == typeof(Exception))
                {
                    handlerMethod = methods[0];
                    break;
                }
            }
        }

        if (handlerMethod != null)
        {
            // CreateDelegate needs the found method to take a single Exception parameter, matching
            // ExceptionHandler.
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, Delegate.CreateDelegate(typeof(ExceptionHandler), handlerMethod), exception);
            return;
        }

        throw exception;
    }

    private delegate Exception ExceptionHandler(Exception exception);
}
