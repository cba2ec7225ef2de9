using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace TorreVio
{
    /// <summary>
    /// A control that is never shown, used purely for thread safe invokation.
    /// </summary>
    internal class InvokerControl
        : System.Windows.Forms.Control
    {
        public InvokerControl()
        {
            // The handle is created eagerly so that InvokeRequired and BeginInvoke work before the
            // control is ever shown. It also binds the control to the constructing thread.
            bool createok = false;
            try
            {
                CreateHandle();
                createok = true;
            }
            finally
            {
                // If handle creation throws, the half-built control is disposed, and the exception
                // still propagates to the caller.
                if (!createok)
                    Dispose(true);
            }
        }
    }

    /// <summary>
    /// A class that delegates invokation to an object responsible for marshalling the call
    /// to the main thread.
    /// </summary>
    /// <remarks>
    /// The invoker class has its own static invoker control, to avoid having to pass an invoke object
    /// over the C++/CLI interface. Note that the control must be pumping Windows messages to work.
    /// </remarks>
    internal class Invoker
    {
        // Delegates the callback is required to support.
        private delegate void InvokeDelegate(Delegate method);
        private delegate void InvokeDelegateArg(Delegate method, object[] args);

        /// <summary>
        /// There is only one control per process. Create must run on the thread that pumps
        /// messages, because callbacks are marshalled to that thread.
        /// </summary>
        private static InvokerControl s_invokeObject;
        private static InvokeCounter s_invokeCounter = new InvokeCounter();
        private static object s_syncObject = new object();

        public static InvokerControl Create()
        {
            lock (s_syncObject)
            {
                if (s_invokeObject != null)
                {
                    // Only one control may exist at a time. Call ClearInvokerObject before
                    // creating another one.
                    throw new Exception("Creating invoke object when one already exists");
                }
                s_invokeObject = new InvokerControl();

                return s_invokeObject;
            }
        }

        // Property to access the invoke object
        public static InvokerControl InvokeObject
        {
            get { lock (s_syncObject) { return s_invokeObject; } }
        }

        public static void ClearInvokerObject()
        {
            lock (s_syncObject)
            {
                // This only drops the reference and does not dispose the control. After this,
                // BeginInvoke calls are silently dropped.
                s_invokeObject = null;
            }
        }

        public static bool InvokeRequired
        {
            get
            {
                lock (s_syncObject)
                {
                    // InvokeObject takes the same lock again, which is allowed because Monitor
                    // locks are reentrant. With no control, this reports false so that callers run
                    // the callback directly.
                    if (InvokeObject != null)
                        return InvokeObject.InvokeRequired;
                    else
                        return false;
                }
            }
        }

        // Entry point to schedule the method
        public static void BeginInvoke(Delegate method, params object[] args)
        {
            // The counter is raised before posting so that the handler's Decrement can never run
            // first.
            s_invokeCounter.Increment();
            try
            {
                var waitOnComplete = new InvokeDelegateArg(InvokeHandler_);
                InvokeObject.BeginInvoke(waitOnComplete, new object[] { method, args });
            }
            catch (Exception)
            {
                // Posting can fail, for example when no control exists or its handle is gone. The
                // count is then rolled back and the callback is dropped without notice.
                s_invokeCounter.Remove();
            }
        }

        public static void BeginInvoke(Delegate method)
        {
            s_invokeCounter.Increment();
            try
            {
                var waitOnComplete = new InvokeDelegate(InvokeHandler_);
                InvokeObject.BeginInvoke(waitOnComplete, new object[] { method });
            }
            catch (Exception)
            {
                s_invokeCounter.Remove();
            }
        }

        // Method that is scheduled in the thread by marshalling through the invoke object
        private static void InvokeHandler_(Delegate method, params object[] args)
        {
            // The count is decremented before the call, so a callback that throws still counts as
            // completed. DynamicInvoke wraps such exceptions in TargetInvocationException.
            s_invokeCounter.Decrement();
            method.DynamicInvoke(args);
        }

        private static void InvokeHandler_(Delegate method)
        {
            s_invokeCounter.Decrement();
            // The empty array matches a method that takes no parameters.
            object[] args = new object[0];
            method.DynamicInvoke(args);
        }
    }
}
