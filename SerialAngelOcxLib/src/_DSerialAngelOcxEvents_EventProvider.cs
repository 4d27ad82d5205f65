/*
 * Bridges COM connection-point events from the control to .NET handlers for three events:
 * CallBackToUsr, OnUpdateBefore and OnGetFirmware. Each add method lazily finds the connection
 * point, then advises a new sink helper that holds only the given delegate and keeps it in a list.
 * Each remove method finds that sink by delegate equality, unadvises it by its cookie, and
 * releases the connection point once the last sink is gone. All add and remove calls lock the
 * provider instance, so the list and the connection point always change together.
 */
namespace SerialAngelOcxLib
{


	using System;
	using System.Runtime.InteropServices;
	using System.Runtime.InteropServices.ComTypes;
	using System.Runtime.Versioning;
	using System.Collections;


	#region Component Event provider class implementation
	internal sealed partial class _DSerialAngelOcxEvents_EventProvider: _DSerialAngelOcxEvents_Event, IDisposable
	{
		/// <summary>
		/// Set by the constructor; Init needs it to look up the connection point, so the
		/// constructor must run first.
		/// </summary>
		private IConnectionPointContainer m_ConnectionPointContainer;
		/// <summary>
		/// One sink per subscribed handler, in subscription order. It is null before the first add
		/// and again after the last removal.
		/// </summary>
		private ArrayList m_aEventSinkHelpers;
		/// <summary>
		/// A null value means the connection point was never found or has been released; each add
		/// method tests it to decide whether to call Init.
		/// </summary>
		private IConnectionPoint m_ConnectionPoint = null;
		/// <summary>
		/// Looks up the connection point by the GUID of the _DSerialAngelOcxEvents type, then
		/// starts a new empty sink list.
		/// </summary>
		private void Init()
		{
			IConnectionPoint tmp;
			Guid g = typeof(_DSerialAngelOcxEvents).GUID;
			m_ConnectionPointContainer.FindConnectionPoint(ref g, out tmp);
			m_ConnectionPoint = tmp;
			m_aEventSinkHelpers = new ArrayList();
		}
		public void add_CallBackToUsr(_DSerialAngelOcxEvents_CallBackToUsrEventHandler newDelegate)
		{
			// Locking on this instance stops two threads from racing on Init or on changes to the
			// shared list.
			System.Threading.Monitor.Enter(this);
			_DSerialAngelOcxEvents_SinkHelper oNewSink;
            try
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                oNewSink = new _DSerialAngelOcxEvents_SinkHelper();
                int dwCookie = 0;
                // Advise hands back a cookie that identifies this sink; the remove method later
                // passes it to Unadvise.
                m_ConnectionPoint.Advise(oNewSink, out dwCookie);
                oNewSink.m_dwCookie = dwCookie;
                // Only this one delegate field is set, so each sink holds exactly one handler.
                oNewSink.m_CallBackToUsrDelegate = newDelegate;
                m_aEventSinkHelpers.Add(oNewSink);
            }finally
            {
                System.Threading.Monitor.Exit(this);
            }
		}

		public void remove_CallBackToUsr(_DSerialAngelOcxEvents_CallBackToUsrEventHandler Delegate)
		{
			System.Threading.Monitor.Enter(this);
			try
            {
                // A null list means nothing is subscribed, so removing a handler does nothing.
                if (m_aEventSinkHelpers != null)
                {
                    int cnt = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < cnt; i++)
                    {
                        _DSerialAngelOcxEvents_SinkHelper sinkHelper = (_DSerialAngelOcxEvents_SinkHelper)m_aEventSinkHelpers[i];
                        // Only the first matching sink is removed, so a handler added twice must
                        // be removed twice.
                        if ((sinkHelper.m_CallBackToUsrDelegate != null) && (sinkHelper.m_CallBackToUsrDelegate.Equals(Delegate)))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            // cnt is the count before RemoveAt. For example, with two handlers
                            // subscribed, removing one sees cnt 2 and keeps the connection point;
                            // removing the other sees cnt 1 and releases it. A later add then
                            // calls Init again.
                            if (cnt == 1)
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            // Leaving the loop here matters because RemoveAt shifts the later
                            // items and cnt is now one too large.
                            break;
                        }
                    }
                }
			}finally
            {
                System.Threading.Monitor.Exit(this);
            }				
		}

		/// <summary>
		/// Same pattern as add_CallBackToUsr, storing the handler in the sink's OnUpdateBefore
		/// field.
		/// </summary>
		public void add_OnUpdateBefore(_DSerialAngelOcxEvents_OnUpdateBeforeEventHandler newDelegate)
		{
			System.Threading.Monitor.Enter(this);
			_DSerialAngelOcxEvents_SinkHelper oNewSink;
            try
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                oNewSink = new _DSerialAngelOcxEvents_SinkHelper();
                int dwCookie = 0;
                m_ConnectionPoint.Advise(oNewSink, out dwCookie);
                oNewSink.m_dwCookie = dwCookie;
                oNewSink.m_OnUpdateBeforeDelegate = newDelegate;
                m_aEventSinkHelpers.Add(oNewSink);
            }finally
            {
                System.Threading.Monitor.Exit(this);
            }
		}

		/// <summary>
		/// Same matching and cleanup as remove_CallBackToUsr, checked against the OnUpdateBefore
		/// field.
		/// </summary>
		public void remove_OnUpdateBefore(_DSerialAngelOcxEvents_OnUpdateBeforeEventHandler Delegate)
		{
			System.Threading.Monitor.Enter(this);
			try
            {
                if (m_aEventSinkHelpers != null)
                {
                    int cnt = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < cnt; i++)
                    {
                        _DSerialAngelOcxEvents_SinkHelper sinkHelper = (_DSerialAngelOcxEvents_SinkHelper)m_aEventSinkHelpers[i];
                        if ((sinkHelper.m_OnUpdateBeforeDelegate != null) && (sinkHelper.m_OnUpdateBeforeDelegate.Equals(Delegate)))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (cnt == 1)
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
			}finally
            {
                System.Threading.Monitor.Exit(this);
            }				
		}

		/// <summary>
		/// Same pattern again, for the OnGetFirmware handler.
		/// </summary>
		public void add_OnGetFirmware(_DSerialAngelOcxEvents_OnGetFirmwareEventHandler newDelegate)
		{
			System.Threading.Monitor.Enter(this);
			_DSerialAngelOcxEvents_SinkHelper oNewSink;
            try
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                oNewSink = new _DSerialAngelOcxEvents_SinkHelper();
                int dwCookie = 0;
                m_ConnectionPoint.Advise(oNewSink, out dwCookie);
                oNewSink.m_dwCookie = dwCookie;
                oNewSink.m_OnGetFirmwareDelegate = newDelegate;
                m_aEventSinkHelpers.Add(oNewSink);
            }finally
            {
                System.Threading.Monitor.Exit(this);
            }
		}

		/// <summary>
		/// Same matching and cleanup, checked against the OnGetFirmware field.
		/// </summary>
		public void remove_OnGetFirmware(_DSerialAngelOcxEvents_OnGetFirmwareEventHandler Delegate)
		{
			System.Threading.Monitor.Enter(this);
			try
            {
                if (m_aEventSinkHelpers != null)
                {
                    int cnt = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < cnt; i++)
                    {
                        _DSerialAngelOcxEvents_SinkHelper sinkHelper = (_DSerialAngelOcxEvents_SinkHelper)m_aEventSinkHelpers[i];
                        if ((sinkHelper.m_OnGetFirmwareDelegate != null) && (sinkHelper.m_OnGetFirmwareDelegate.Equals(Delegate)))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (cnt == 1)
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
			}finally
            {
                System.Threading.Monitor.Exit(this);
            }				
		}

		
		/// <summary>
		/// The cast throws InvalidCastException if the container does not implement
		/// IConnectionPointContainer. No connection point is looked up until the first handler is
		/// added.
		/// </summary>
		public _DSerialAngelOcxEvents_EventProvider(object container) 
		{
			m_ConnectionPointContainer = (IConnectionPointContainer) container;
		}

        /// <summary>
        /// Calls ReleaseConnectionPoint and then suppresses finalization for this instance.
        /// </summary>
        public void Dispose()
        {
            this.ReleaseConnectionPoint();
            System.GC.SuppressFinalize(this);
        }
	}
	#endregion

}
