// Example of both libraries, run against the stand-in for the control's event source in stubs/.
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using AxSerialAngelOcxLib;
using SerialAngelOcxLib;

static class Program
{
    static int Main(string[] args)
    {
        if (args.Length < 3)
        {
            Console.Error.WriteLine("usage: Example.exe PORT BAUD FILE   (for instance COM3 115200 firmware.hex)");
            return 1;
        }
        string port = args[0];
        int baud = int.Parse(args[1]);
        string file = args[2];
        var source = new SerialAngelOcxEventSource();

        // The Windows Forms wrapper: its multicaster is advised on the connection point, as CreateSink does on Windows.
        var control = new AxSerialAngelOcx();
        // Handlers are attached before the multicaster is advised below, so they are in place when
        // the first source call arrives; each receives the control as sender and reads its
        // arguments from the event args.
        control.CallBackToUsr += (sender, e) => Console.WriteLine("AxSerialAngelOcx.CallBackToUsr nType={0} nParam={1} szParam={2}", e.nType, e.nParam, e.szParam);
        control.OnUpdateBefore += (sender, e) => Console.WriteLine("AxSerialAngelOcx.OnUpdateBefore strFile={0} strComName={1} nBaudeRate={2}", e.strFile, e.strComName, e.nBaudeRate);
        control.OnGetFirmware += (sender, e) => Console.WriteLine("AxSerialAngelOcx.OnGetFirmware strComName={0} nBaudeRate={1}", e.strComName, e.nBaudeRate);
        // The connection point is looked up by the GUID of the events dispinterface, and the
        // cookie returned by Advise is kept so the same sink can be detached with Unadvise at the
        // end.
        Guid iid = typeof(_DSerialAngelOcxEvents).GUID;
        IConnectionPoint connectionPoint;
        source.FindConnectionPoint(ref iid, out connectionPoint);
        int cookie;
        connectionPoint.Advise(new AxSerialAngelOcxEventMulticaster(control), out cookie);

        // The interop events: the provider that ComEventInterface names, made around the source as the runtime does.
        Type providerType = typeof(_DSerialAngelOcxEvents_Event).GetCustomAttribute<ComEventInterfaceAttribute>().EventProvider;
        // Activator hands the source to the provider's constructor; from then on, handlers added
        // to the provider are hooked to that source through it.
        var events = (_DSerialAngelOcxEvents_Event) Activator.CreateInstance(providerType, source);
        events.CallBackToUsr += (nType, nParam, szParam) => Console.WriteLine("_DSerialAngelOcxEvents_Event.CallBackToUsr nType={0} nParam={1} szParam={2}", nType, nParam, szParam);
        events.OnUpdateBefore += (strFile, strComName, nBaudeRate) => Console.WriteLine("_DSerialAngelOcxEvents_Event.OnUpdateBefore strFile={0} strComName={1} nBaudeRate={2}", strFile, strComName, nBaudeRate);
        events.OnGetFirmware += (strComName, nBaudeRate) => Console.WriteLine("_DSerialAngelOcxEvents_Event.OnGetFirmware strComName={0} nBaudeRate={1}", strComName, nBaudeRate);

        // The same source feeds both paths, so each call prints two lines. For instance, with COM3
        // and 115200, OnGetFirmware prints "AxSerialAngelOcx.OnGetFirmware strComName=COM3
        // nBaudeRate=115200" and the matching "_DSerialAngelOcxEvents_Event.OnGetFirmware" line.
        source.OnGetFirmware(port, baud);
        source.OnUpdateBefore(file, port, baud);
        source.CallBackToUsr(1, 100, "update done");

        ((IDisposable) events).Dispose();
        // The provider was disposed on the previous line, which removes its own sinks; the
        // multicaster is detached separately with the cookie from Advise.
        connectionPoint.Unadvise(cookie);
        return 0;
    }
}
