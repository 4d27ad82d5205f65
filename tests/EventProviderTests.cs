/*
 * Tests the interop event provider, found through the ComEventInterface attribute and built around
 * a SerialAngelOcxEventSource as in the example. The first test checks that handlers run in the
 * order they were added, that removing one handler leaves the others attached, and that Dispose
 * stops all delivery. The second test checks that running the finalizer alone also stops delivery.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using SerialAngelOcxLib;
using Xunit;

public class EventProviderTests
{
    [Fact]
    public void ProviderHandsEachEventToItsHandlersUntilRemovedOrDisposed()
    {
        var source = new SerialAngelOcxEventSource();
        Type providerType = typeof(_DSerialAngelOcxEvents_Event).GetCustomAttribute<ComEventInterfaceAttribute>().EventProvider;
        var events = (_DSerialAngelOcxEvents_Event) Activator.CreateInstance(providerType, source);
        var seen = new List<string>();
        _DSerialAngelOcxEvents_CallBackToUsrEventHandler first = (nType, nParam, szParam) => seen.Add("first " + nType + " " + nParam + " " + szParam);
        _DSerialAngelOcxEvents_CallBackToUsrEventHandler second = (nType, nParam, szParam) => seen.Add("second " + nType + " " + nParam + " " + szParam);
        // Two handlers on one event run in the order they were added: CallBackToUsr(1, 2, "three")
        // records "first 1 2 three" and then "second 1 2 three".
        events.CallBackToUsr += first;
        events.CallBackToUsr += second;
        events.OnUpdateBefore += (strFile, strComName, nBaudeRate) => seen.Add("OnUpdateBefore " + strFile + " " + strComName + " " + nBaudeRate);
        events.OnGetFirmware += (strComName, nBaudeRate) => seen.Add("OnGetFirmware " + strComName + " " + nBaudeRate);

        source.CallBackToUsr(1, 2, "three");
        source.OnUpdateBefore("firmware.hex", "COM3", 115200);
        source.OnGetFirmware("COM4", 9600);
        Assert.Equal(new[] { "first 1 2 three", "second 1 2 three", "OnUpdateBefore firmware.hex COM3 115200", "OnGetFirmware COM4 9600" }, seen);

        seen.Clear();
        // Only the removed handler stops, so the call with 4, 5 and "six" records just "second 4 5
        // six".
        events.CallBackToUsr -= first;
        source.CallBackToUsr(4, 5, "six");
        Assert.Equal(new[] { "second 4 5 six" }, seen);

        seen.Clear();
        ((IDisposable) events).Dispose();
        // After Dispose, none of the three events reaches any handler, including handlers that
        // were never removed.
        source.CallBackToUsr(7, 8, "nine");
        source.OnUpdateBefore("firmware.hex", "COM3", 115200);
        source.OnGetFirmware("COM4", 9600);
        Assert.Empty(seen);
    }

    [Fact]
    public void ProviderFinalizerUnadvisesItsSinks()
    {
        var source = new SerialAngelOcxEventSource();
        Type providerType = typeof(_DSerialAngelOcxEvents_Event).GetCustomAttribute<ComEventInterfaceAttribute>().EventProvider;
        var events = (_DSerialAngelOcxEvents_Event) Activator.CreateInstance(providerType, source);
        var seen = new List<string>();
        events.OnGetFirmware += (strComName, nBaudeRate) => seen.Add("OnGetFirmware " + strComName + " " + nBaudeRate);

        // Calls the finalizer as the garbage collector does for a provider that was never disposed.
        providerType.GetMethod("Finalize", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(events, null);
        // SuppressFinalize keeps the garbage collector from running the finalizer a second time on
        // this provider.
        GC.SuppressFinalize(events);
        source.OnGetFirmware("COM4", 9600);
        // The handler added before the finalizer ran no longer receives the event.
        Assert.Empty(seen);
    }
}
