/*
 * Declares the managed view of a COM ActiveX control. Calls made on SerialAngelOcxClass or the
 * SerialAngelOcx interface go to the control through IDispatch by DispId, and the control's int
 * results are returned to the caller. Events flow the other way: the control calls the
 * _DSerialAngelOcxEvents dispatch interface, and a _DSerialAngelOcxEvents_SinkHelper implements it
 * by forwarding each call to its delegate field. The event provider exposes those events as
 * managed events. When it is released, it unadvises each sink it holds, using the cookie stored in
 * that sink, and then releases the connection point.
 */
namespace SerialAngelOcxLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The control calls this sink object for its events. It is hidden from type-library browsers
    /// and exposes no class interface of its own, only _DSerialAngelOcxEvents.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class _DSerialAngelOcxEvents_SinkHelper : _DSerialAngelOcxEvents
    {
        /// <summary>
        /// Each delegate field is the handler one event forwards to. A null field means that event
        /// is currently ignored.
        /// </summary>
        public _DSerialAngelOcxEvents_CallBackToUsrEventHandler m_CallBackToUsrDelegate;
        public _DSerialAngelOcxEvents_OnUpdateBeforeEventHandler m_OnUpdateBeforeDelegate;
        public _DSerialAngelOcxEvents_OnGetFirmwareEventHandler m_OnGetFirmwareDelegate;
        /// <summary>
        /// Cookie that identifies this sink's advise on the connection point.
        /// ReleaseConnectionPoint passes it to Unadvise, so it must hold the value of this sink's
        /// own advise.
        /// </summary>
        public int m_dwCookie;

        /// <summary>
        /// Internal, so only code in this assembly builds sinks. The cookie starts at 0 and no
        /// handlers are set until the caller fills them in.
        /// </summary>
        internal _DSerialAngelOcxEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_CallBackToUsrDelegate = null;
            this.m_OnUpdateBeforeDelegate = null;
            this.m_OnGetFirmwareDelegate = null;
        }

        public void CallBackToUsr(int nType, int nParam, string szParam)
        {
            // The null check turns an event with no handler into a no-op instead of a
            // NullReferenceException raised inside a call that came from the control.
            if (this.m_CallBackToUsrDelegate != null)
            {
                this.m_CallBackToUsrDelegate(nType, nParam, szParam);
            }
        }

        public void OnUpdateBefore(string strFile, string strComName, int nBaudeRate)
        {
            // Same pattern as CallBackToUsr: the file name, port name and baud rate are passed on
            // as received.
            if (this.m_OnUpdateBeforeDelegate != null)
            {
                this.m_OnUpdateBeforeDelegate(strFile, strComName, nBaudeRate);
            }
        }

        public void OnGetFirmware(string strComName, int nBaudeRate)
        {
            // Same pattern: the port name and baud rate are forwarded only when a handler is set.
            if (this.m_OnGetFirmwareDelegate != null)
            {
                this.m_OnGetFirmwareDelegate(strComName, nBaudeRate);
            }
        }
    }

    /// <summary>
    /// The ComSourceInterfaces string names _DSerialAngelOcxEvents as the control's event source.
    /// The doubled null ends that list.
    /// </summary>
    [ComImport, Guid("7A2D0F5C-C55F-4A89-8F85-010534B4A2CD"), TypeLibType(TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FControl), ClassInterface(ClassInterfaceType.None), ComSourceInterfaces("SerialAngelOcxLib._DSerialAngelOcxEvents\0\0")]
    public class SerialAngelOcxClass : _DSerialAngelOcx, SerialAngelOcx, _DSerialAngelOcxEvents_Event
    {
        /// <summary>
        /// The extern members have no managed body. The runtime routes each call to the COM object
        /// by the DispId beside it.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(-552)]
        public virtual extern void AboutBox();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(1)]
        public virtual extern int InitMainWnd();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(3)]
        public virtual extern int SetBKColor(int nRGBValue);
        /// <summary>
        /// The port name is marshalled as a BSTR. What the returned int means is decided by the
        /// control.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(4)]
        public virtual extern int SetComBaudeRate([MarshalAs(UnmanagedType.BStr)] string strComName, int nBaudeRate);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(5)]
        public virtual extern void SetLang([MarshalAs(UnmanagedType.BStr)] string langFlag);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(2)]
        public virtual extern int UnInitMainWnd();
        /// <summary>
        /// These events come from _DSerialAngelOcxEvents_Event, so subscribing goes through the
        /// event provider named on that interface.
        /// </summary>
        public virtual extern event _DSerialAngelOcxEvents_CallBackToUsrEventHandler CallBackToUsr;
        public virtual extern event _DSerialAngelOcxEvents_OnUpdateBeforeEventHandler OnUpdateBefore;
        public virtual extern event _DSerialAngelOcxEvents_OnGetFirmwareEventHandler OnGetFirmware;
    }

    /// <summary>
    /// Coclass interface: `new SerialAngelOcx()` creates a SerialAngelOcxClass.
    /// </summary>
    [ComImport, Guid("EC738B14-BE48-4EDD-914F-ABC001205219"), CoClass(typeof(SerialAngelOcxClass))]
    public interface SerialAngelOcx : _DSerialAngelOcx, _DSerialAngelOcxEvents_Event
    {
    }

    /// <summary>
    /// Managed events of _DSerialAngelOcxEvents; the runtime joins a control's events to them through
    /// the event provider named here.
    /// </summary>
    [ComEventInterface(typeof(_DSerialAngelOcxEvents), typeof(_DSerialAngelOcxEvents_EventProvider)), TypeLibType(TypeLibTypeFlags.FHidden), ComVisible(false)]
    public interface _DSerialAngelOcxEvents_Event
    {
        event _DSerialAngelOcxEvents_CallBackToUsrEventHandler CallBackToUsr;
        event _DSerialAngelOcxEvents_OnUpdateBeforeEventHandler OnUpdateBefore;
        event _DSerialAngelOcxEvents_OnGetFirmwareEventHandler OnGetFirmware;
    }

    internal sealed partial class _DSerialAngelOcxEvents_EventProvider
    {
        /// <summary>
        /// Each explicit event forwards adds and removes to the matching add_ or remove_ method,
        /// where the sinks and their cookies are managed.
        /// </summary>
        event _DSerialAngelOcxEvents_CallBackToUsrEventHandler _DSerialAngelOcxEvents_Event.CallBackToUsr
        {
            add { add_CallBackToUsr(value); }
            remove { remove_CallBackToUsr(value); }
        }

        event _DSerialAngelOcxEvents_OnUpdateBeforeEventHandler _DSerialAngelOcxEvents_Event.OnUpdateBefore
        {
            add { add_OnUpdateBefore(value); }
            remove { remove_OnUpdateBefore(value); }
        }

        event _DSerialAngelOcxEvents_OnGetFirmwareEventHandler _DSerialAngelOcxEvents_Event.OnGetFirmware
        {
            add { add_OnGetFirmware(value); }
            remove { remove_OnGetFirmware(value); }
        }

        /// <summary>
        /// Runs when the provider is collected without being disposed, so the control's advises are
        /// still undone.
        /// </summary>
        ~_DSerialAngelOcxEvents_EventProvider()
        {
            ReleaseConnectionPoint();
        }

        /// <summary>
        /// Unadvises every listed sink and releases the connection point; Dispose and the finalizer
        /// call it.
        /// </summary>
        private void ReleaseConnectionPoint()
        {
            // Locks on the provider itself, so this pass over the sink list and the connection
            // point is serialized with other code that locks the same object.
            System.Threading.Monitor.Enter(this);
            try
            {
                // When no connection point is held, there is nothing to unadvise or release.
                if (m_ConnectionPoint != null)
                {
                    foreach (_DSerialAngelOcxEvents_SinkHelper sinkHelper in m_aEventSinkHelpers)
                    {
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                    }
                    // Drops this object's reference on the connection point after every sink has
                    // been unadvised.
                    Marshal.ReleaseComObject(m_ConnectionPoint);
                }
            } catch (System.Exception ) {
            }
            finally
            {
                // Runs on every path, so the lock taken above is always released.
                System.Threading.Monitor.Exit(this);
            }
        }
    }

    /// <summary>
    /// Dispatch-only interface (InterfaceIsIDispatch), so member order is irrelevant and binding goes
    /// by DispId alone.
    /// </summary>
    [ComImport, Guid("EC738B14-BE48-4EDD-914F-ABC001205219"), TypeLibType(TypeLibTypeFlags.FDispatchable), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _DSerialAngelOcx
    {
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(-552)]
        void AboutBox();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(1)]
        int InitMainWnd();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(2)]
        int UnInitMainWnd();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(3)]
        int SetBKColor(int nRGBValue);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(4)]
        int SetComBaudeRate([MarshalAs(UnmanagedType.BStr)] string strComName, int nBaudeRate);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(5)]
        void SetLang([MarshalAs(UnmanagedType.BStr)] string langFlag);
    }

    /// <summary>
    /// The outgoing interface the control invokes. DispIds 1 to 3 map its Invoke calls onto these
    /// methods, and the sink helper implements them.
    /// </summary>
    [ComImport, Guid("177E99EC-A4E0-4EDA-819B-3CF339E5E4B5"), TypeLibType(TypeLibTypeFlags.FDispatchable), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _DSerialAngelOcxEvents
    {
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(1)]
        void CallBackToUsr(int nType, int nParam, [MarshalAs(UnmanagedType.BStr)] string szParam);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(2)]
        void OnUpdateBefore([MarshalAs(UnmanagedType.BStr)] string strFile, [MarshalAs(UnmanagedType.BStr)] string strComName, int nBaudeRate);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(3)]
        void OnGetFirmware([MarshalAs(UnmanagedType.BStr)] string strComName, int nBaudeRate);
    }

    /// <summary>
    /// The three delegates mirror the event method signatures, with strings marshalled as BSTR.
    /// They are kept out of COM visibility.
    /// </summary>
    [ComVisible(false)]
    public delegate void _DSerialAngelOcxEvents_CallBackToUsrEventHandler(int nType, int nParam, [MarshalAs(UnmanagedType.BStr)] string szParam);
    [ComVisible(false)]
    public delegate void _DSerialAngelOcxEvents_OnGetFirmwareEventHandler([MarshalAs(UnmanagedType.BStr)] string strComName, int nBaudeRate);
    [ComVisible(false)]
    public delegate void _DSerialAngelOcxEvents_OnUpdateBeforeEventHandler([MarshalAs(UnmanagedType.BStr)] string strFile, [MarshalAs(UnmanagedType.BStr)] string strComName, int nBaudeRate);
}
