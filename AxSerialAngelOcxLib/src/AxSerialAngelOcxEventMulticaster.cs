#pragma warning disable 1591

namespace AxSerialAngelOcxLib {
    
    
    /// <summary>
    ///This class contains methods that forward calls from an event delegate to a type implementing the event. 
    ///You cannot use this class to subscribe to events. Use instances of this class only as parameters to methods that allow event multicasting.
    ///</summary>
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class AxSerialAngelOcxEventMulticaster : SerialAngelOcxLib._DSerialAngelOcxEvents {
        
        /// <summary>
        /// Control whose events are raised; every forwarded notification passes it as the sender.
        /// </summary>
        private AxSerialAngelOcx parent;
        
        /// <summary>
        /// A null parent is accepted here, but the first notification would then throw
        /// NullReferenceException.
        /// </summary>
        public AxSerialAngelOcxEventMulticaster(AxSerialAngelOcx parent) {
            this.parent = parent;
        }
        
        public virtual void CallBackToUsr(int nType, int nParam, string szParam) {
            // The control's arguments are packed unchanged into an event object, so handlers see
            // the original values.
            _DSerialAngelOcxEvents_CallBackToUsrEvent e = new _DSerialAngelOcxEvents_CallBackToUsrEvent(nType, nParam, szParam);
            this.parent.RaiseOnCallBackToUsr(parent, e);
        }
        
        public virtual void OnUpdateBefore(string strFile, string strComName, int nBaudeRate) {
            _DSerialAngelOcxEvents_OnUpdateBeforeEvent e = new _DSerialAngelOcxEvents_OnUpdateBeforeEvent(strFile, strComName, nBaudeRate);
            this.parent.RaiseOnUpdateBefore(parent, e);
        }
        
        public virtual void OnGetFirmware(string strComName, int nBaudeRate) {
            _DSerialAngelOcxEvents_OnGetFirmwareEvent e = new _DSerialAngelOcxEvents_OnGetFirmwareEvent(strComName, nBaudeRate);
            this.parent.RaiseOnGetFirmware(parent, e);
        }
    }
}
#pragma warning restore 1591
