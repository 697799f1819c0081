/*
 * Calls methods by name through reflection, and raises multicast delegates so that handlers owned
 * by Windows Forms controls run on the control's thread. The by-name helpers reach both public and
 * non-public instance methods, on the caller's thread or on a thread-pool thread. The event
 * helpers walk the invocation list, send each Control-owned handler through Control.Invoke or
 * BeginInvoke, and call the other handlers directly.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using System.Threading;

namespace Belmebex.GlobalUtil
{
	public class UtilThreading
    {
		private UtilThreading()
		{	
		}

        private static void InvokeMemberASync_Private(object state)
        {
            // The state array is laid out by InvokeMemberASync: the target first, the member name
            // second, then the call arguments.
            Object[] smallState = (Object[])state;
            Object[] parameters = new object[smallState.Length-2];
            Object obj = (Object)smallState[0];
            String nameMember = (String)smallState[1];
            
            Array.Copy(smallState, 2, parameters, 0, parameters.Length);
		    obj.GetType().InvokeMember(nameMember,
						    BindingFlags.Instance |
						    BindingFlags.Public |
						    BindingFlags.NonPublic |
						    BindingFlags.InvokeMethod,
						    null,
						    obj,
						    parameters);
        }

        public static void InvokeMemberSync(Object obj, MethodInvocation mi)
        {
            InvokeMemberSync(obj, mi.MethodName, mi.ParamValues);
        }

		public static void InvokeMemberSync(Object obj, string nameMember, Object[] parameters)
		{
			obj.GetType().InvokeMember(nameMember,
										BindingFlags.Instance |
										BindingFlags.Public |
										BindingFlags.NonPublic |
										BindingFlags.InvokeMethod,
										null,
										obj,
										parameters);
		}

        public static void InvokeMemberASync(Object obj, string nameMember, Object[] parameters)
        {
            Object[] uberParameters = new object[parameters.Length+2];
            uberParameters[0] = obj;
            uberParameters[1] = nameMember;
            Array.Copy(parameters, 0, uberParameters, 2, parameters.Length);

            // The call returns at once. An exception thrown by the invoked member is raised on the
            // pool thread, not to this caller.
            ThreadPool.QueueUserWorkItem(new WaitCallback(InvokeMemberASync_Private), uberParameters);
        }

        public static void InvokeEvent_MT(System.MulticastDelegate mDel, object[] parameters, bool aSync)
        {
            System.Delegate del = null;
            try
            {
                // A null delegate, meaning no subscribers, does nothing.
                if(mDel != null)
                {
                    System.Delegate[] dels = mDel.GetInvocationList();
                    foreach(System.Delegate oDel in dels)
                    {
                        // Handlers are taken in invocation-list order. A Control target is
                        // marshalled to that control's thread, either synchronously with Invoke or
                        // queued with BeginInvoke when aSync is set. Any other target runs here
                        // through DynamicInvoke.
                        if(oDel.Target is Control)
                        {   // Control execution
                            Control c = (Control) oDel.Target;
                            if(aSync)
                            {
                                // del is set before each call so that the wrapping exception below
                                // names the handler that failed.
                                del = oDel;
                                c.BeginInvoke(oDel, parameters);
                            }
                            else
                            {
                                del = oDel;
                                c.Invoke(oDel, parameters);
                            }
                        }
                        else
                        {   // Normal execution
                            del = oDel;
                            oDel.DynamicInvoke(parameters);
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                Exception exNew = new Exception("InvokeEvent_MT_NonGuiFirst error, mDel = " + mDel.ToString() + ", Target object = " + del.Target + ", Target method = " + del.Method.ToString(), ex);
                throw exNew;
            }
        }

        public static void InvokeEvent_MT_NonGuiFirst(System.MulticastDelegate mDel, object[] parameters, bool aSync)
        {
            System.Delegate del = null;
            try
            {
                if(mDel != null)
                {
                    System.Delegate[] dels = mDel.GetInvocationList();
                    foreach(System.Delegate oDel in dels)
                    {
                        // Makes two passes over the same list. Every handler not owned by a
                        // Control runs first, then the Control-owned ones are dispatched, so
                        // non-GUI subscribers have seen the event before any GUI subscriber.
                        if(! (oDel.Target is Control))
                        {   // Normal execution
                            del = oDel;
                            oDel.DynamicInvoke(parameters);
                        }
                    }

                    foreach(System.Delegate oDel in dels)
                    {
                        if(oDel.Target is Control)
                        {   // Control execution
                            Control c = (Control) oDel.Target;
                            if(aSync)
                            {
                                del = oDel;
                                c.BeginInvoke(oDel, parameters);
                            }
                            else
                            {
                                del = oDel;
                                c.Invoke(oDel, parameters);
                            }
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                Exception exNew = new Exception("InvokeEvent_MT_NonGuiFirst error, mDel = " + mDel.ToString() + ", Target object = " + del.Target + ", Target method = " + del.Method.ToString(), ex);
                throw exNew;
            }
        }
    }
}
