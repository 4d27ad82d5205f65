// Stand-in for the SerialAngel ActiveX control's event source: the connection point that the
// native COM control offers for _DSerialAngelOcxEvents. The control is absent here and Mono has no
// COM, so this class keeps the advised sinks and raises the control's events on them. It is not
// the control: it drives no serial device.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using SerialAngelOcxLib;

public class SerialAngelOcxEventSource : IConnectionPointContainer, IConnectionPoint, _DSerialAngelOcxEvents
{
    private readonly Dictionary<int, _DSerialAngelOcxEvents> sinks = new Dictionary<int, _DSerialAngelOcxEvents>();
    private int lastCookie;

    public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP)
    {
        if (riid != typeof(_DSerialAngelOcxEvents).GUID)
        {
            // CONNECT_E_NOCONNECTION
            throw new COMException("No connection point for " + riid, unchecked((int) 0x80040200));
        }
        ppCP = this;
    }

    public void Advise(object pUnkSink, out int pdwCookie)
    {
        pdwCookie = ++lastCookie;
        sinks.Add(pdwCookie, (_DSerialAngelOcxEvents) pUnkSink);
    }

    public void Unadvise(int dwCookie)
    {
        sinks.Remove(dwCookie);
    }

    public void CallBackToUsr(int nType, int nParam, string szParam)
    {
        foreach (_DSerialAngelOcxEvents sink in new List<_DSerialAngelOcxEvents>(sinks.Values))
        {
            sink.CallBackToUsr(nType, nParam, szParam);
        }
    }

    public void OnUpdateBefore(string strFile, string strComName, int nBaudeRate)
    {
        foreach (_DSerialAngelOcxEvents sink in new List<_DSerialAngelOcxEvents>(sinks.Values))
        {
            sink.OnUpdateBefore(strFile, strComName, nBaudeRate);
        }
    }

    public void OnGetFirmware(string strComName, int nBaudeRate)
    {
        foreach (_DSerialAngelOcxEvents sink in new List<_DSerialAngelOcxEvents>(sinks.Values))
        {
            sink.OnGetFirmware(strComName, nBaudeRate);
        }
    }

    public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum) { throw new NotSupportedException(); }
    public void GetConnectionInterface(out Guid pIID) { throw new NotSupportedException(); }
    public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC) { throw new NotSupportedException(); }
    public void EnumConnections(out IEnumConnections ppEnum) { throw new NotSupportedException(); }
}
