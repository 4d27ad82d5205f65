/*
 * Hosts a COM control inside Windows Forms by wrapping it in an AxHost subclass. The host creates
 * the control from its class ID, and AttachInterfaces stores the control's dispatch interface in
 * ocx. Each public method checks ocx and forwards its call and return value unchanged. CreateSink
 * connects an event multicaster, given this wrapper, to the control's event interface, and the
 * internal Raise methods pass each event's argument object on to the matching .NET event.
 */
using SerialAngelOcxLib;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace AxSerialAngelOcxLib
{
    /// <summary>
    /// Each delegate here pairs with one of the argument classes at the end of the file.
    /// </summary>
    public delegate void _DSerialAngelOcxEvents_OnGetFirmwareEventHandler(object sender, _DSerialAngelOcxEvents_OnGetFirmwareEvent e);

    public delegate void _DSerialAngelOcxEvents_OnUpdateBeforeEventHandler(object sender, _DSerialAngelOcxEvents_OnUpdateBeforeEvent e);

    public delegate void _DSerialAngelOcxEvents_CallBackToUsrEventHandler(object sender, _DSerialAngelOcxEvents_CallBackToUsrEvent e);


    [
        DefaultEvent("CallBackToUsr"),
        DesignTimeVisible(true),
        AxHost.ClsidAttribute("{7a2d0f5c-c55f-4a89-8f85-010534b4a2cd}")
    ]
    public class AxSerialAngelOcx : AxHost
    {

        /// <summary>
        /// Null until AttachInterfaces succeeds; every forwarding method tests it first and throws
        /// InvalidActiveXStateException while it is null.
        /// </summary>
        private SerialAngelOcxLib._DSerialAngelOcx ocx = null;

        private AxSerialAngelOcxEventMulticaster eventMulticaster = null;

        /// <summary>
        /// Set only when CreateSink connects successfully; DetachSink needs it to end the event
        /// connection.
        /// </summary>
        private AxHost.ConnectionPointCookie cookie;

        /// 
        /// <summary>Ereignis für OnCallBackToUsr.</summary>
        /// 
        public event _DSerialAngelOcxEvents_CallBackToUsrEventHandler CallBackToUsr;

        /// 
        /// <summary>Ereignis für OnUpdateBefore.</summary>
        /// 
        public event _DSerialAngelOcxEvents_OnUpdateBeforeEventHandler OnUpdateBefore;

        /// 
        /// <summary>Ereignis für OnGetFirmware.</summary>
        /// 
        public event _DSerialAngelOcxEvents_OnGetFirmwareEventHandler OnGetFirmware;


        /// <summary>
        /// The base constructor gets the same class ID as the ClsidAttribute above, and AxHost
        /// creates the control from it.
        /// </summary>
        public AxSerialAngelOcx()
            : base("7a2d0f5c-c55f-4a89-8f85-010534b4a2cd")
        {
            // Registers AboutBox with AxHost so that the host's About command calls it.
            SetAboutBoxDelegate(new AboutBoxDelegate(AboutBox));
        }

        /// <summary>
        /// Like the other wrapper methods, it has no fallback: it forwards while the control is
        /// attached and throws otherwise.
        /// </summary>
        public virtual void AboutBox()
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("AboutBox", AxHost.ActiveXInvokeKind.MethodInvoke);
            } else
            {
                ocx.AboutBox();
            }
        }

        public virtual int InitMainWnd()
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("InitMainWnd", AxHost.ActiveXInvokeKind.MethodInvoke);
            } else
            {
                return this.ocx.InitMainWnd();
            }
        }

        public virtual int UnInitMainWnd()
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("UnInitMainWnd", AxHost.ActiveXInvokeKind.MethodInvoke);
            } else
            {
                return this.ocx.UnInitMainWnd();
            }
        }

        /// <summary>
        /// The integer is passed through as given, and the control's return code comes back
        /// unchanged.
        /// </summary>
        public virtual int SetBKColor(int nRGBValue)
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("SetBKColor", AxHost.ActiveXInvokeKind.MethodInvoke);
            } else
            {
                return this.ocx.SetBKColor(nRGBValue);
            }
        }

        /// <summary>
        /// The port name and rate go to the control unchanged, and its integer result is returned
        /// without being checked.
        /// </summary>
        public virtual int SetComBaudeRate(string strComName, int nBaudeRate)
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("SetComBaudeRate", AxHost.ActiveXInvokeKind.MethodInvoke);
            } else
            {
                return this.ocx.SetComBaudeRate(strComName, nBaudeRate);
            }
        }

        public virtual void SetLang(string langFlag)
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("SetLang", AxHost.ActiveXInvokeKind.MethodInvoke);
            } else
            {
                this.ocx.SetLang(langFlag);
            }
        }

        protected override void CreateSink()
        {
            // Any exception is dropped, so a failed connection leaves the cookie unset and no
            // control events reach the .NET events.
            try {
                // Kennung zur Ereignisverfolgung hinzufügen
                eventMulticaster = new AxSerialAngelOcxEventMulticaster(this);
                // Uses this.ocx as the event source, so it only connects once AttachInterfaces has
                // stored the control.
                cookie = new AxHost.ConnectionPointCookie(this.ocx, eventMulticaster, typeof(SerialAngelOcxLib._DSerialAngelOcxEvents));
            } catch (System.Exception ) {
            }
        }

        protected override void DetachSink()
        {
            try {
                // If CreateSink never set the cookie, this throws NullReferenceException, which
                // the catch discards.
                cookie.Disconnect();
            } catch (System.Exception ) {
            }
        }

        protected override void AttachInterfaces()
        {
            try {
                // If the cast fails, the exception is dropped and ocx stays null, so later method
                // calls throw InvalidActiveXStateException.
                this.ocx = (SerialAngelOcxLib._DSerialAngelOcx) this.GetOcx();
            } catch (System.Exception ) {
            }
        }

        internal void RaiseOnCallBackToUsr(object sender, _DSerialAngelOcxEvents_CallBackToUsrEvent e)
        {
            // The null check avoids invoking an event with no subscribers; the sender passed in is
            // forwarded as is.
            if (CallBackToUsr != null)
            {
                CallBackToUsr(sender, e);
            }
        }

        internal void RaiseOnUpdateBefore(object sender, _DSerialAngelOcxEvents_OnUpdateBeforeEvent e)
        {
            if (OnUpdateBefore != null)
            {
                OnUpdateBefore(sender, e);
            }
        }

        internal void RaiseOnGetFirmware(object sender, _DSerialAngelOcxEvents_OnGetFirmwareEvent e)
        {
            if (OnGetFirmware != null)
            {
                OnGetFirmware(sender, e);
            }
        }
    }

    /// <summary>
    /// Holds the callback's three values as public mutable fields, so handlers can read or
    /// overwrite them.
    /// </summary>
    public class _DSerialAngelOcxEvents_CallBackToUsrEvent
    {

        public int nType;

        public int nParam;

        public string szParam;

        public _DSerialAngelOcxEvents_CallBackToUsrEvent(int nType, int nParam, string szParam)
        {
            this.nType = nType;
            this.nParam = nParam;
            this.szParam = szParam;
        }
    }

    /// <summary>
    /// Pairs with the update-before event; the constructor only copies its three arguments into the
    /// fields.
    /// </summary>
    public class _DSerialAngelOcxEvents_OnUpdateBeforeEvent
    {

        public string strFile;

        public string strComName;

        public int nBaudeRate;

        public _DSerialAngelOcxEvents_OnUpdateBeforeEvent(string strFile, string strComName, int nBaudeRate)
        {
            this.strFile = strFile;
            this.strComName = strComName;
            this.nBaudeRate = nBaudeRate;
        }
    }

    /// <summary>
    /// Pairs with the firmware event; it carries the port name and the rate as given.
    /// </summary>
    public class _DSerialAngelOcxEvents_OnGetFirmwareEvent
    {

        public string strComName;

        public int nBaudeRate;

        public _DSerialAngelOcxEvents_OnGetFirmwareEvent(string strComName, int nBaudeRate)
        {
            this.strComName = strComName;
            this.nBaudeRate = nBaudeRate;
        }
    }
}
