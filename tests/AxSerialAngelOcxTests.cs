/*
 * Tests the Windows Forms wrapper with no live ActiveX control behind it. The multicaster is
 * called directly and must raise the matching event on the control it wraps, with that control as
 * sender and the arguments carried in the event args. Each method that would call into the control
 * must throw InvalidActiveXStateException when no control is attached.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using AxSerialAngelOcxLib;
using Xunit;

public class AxSerialAngelOcxTests
{
    [Fact]
    public void MulticasterRaisesEachEventOnItsControl()
    {
        using (var control = new AxSerialAngelOcx())
        {
            var seen = new List<string>();
            // Each handler checks the sender and records one line, so that argument values and
            // order can be compared in a single assertion.
            control.CallBackToUsr += (sender, e) => { Assert.Same(control, sender); seen.Add("CallBackToUsr " + e.nType + " " + e.nParam + " " + e.szParam); };
            control.OnUpdateBefore += (sender, e) => { Assert.Same(control, sender); seen.Add("OnUpdateBefore " + e.strFile + " " + e.strComName + " " + e.nBaudeRate); };
            control.OnGetFirmware += (sender, e) => { Assert.Same(control, sender); seen.Add("OnGetFirmware " + e.strComName + " " + e.nBaudeRate); };
            var multicaster = new AxSerialAngelOcxEventMulticaster(control);

            multicaster.CallBackToUsr(1, 2, "three");
            multicaster.OnUpdateBefore("firmware.hex", "COM3", 115200);
            multicaster.OnGetFirmware("COM4", 9600);

            // The order matches the call order, so each multicaster call raises exactly one event
            // before it returns.
            Assert.Equal(new[] { "CallBackToUsr 1 2 three", "OnUpdateBefore firmware.hex COM3 115200", "OnGetFirmware COM4 9600" }, seen);
        }
    }

    [Fact]
    public void CallsWithoutAnAttachedControlThrow()
    {
        using (var control = new AxSerialAngelOcx())
        {
            // The wrapper is only constructed and never placed on a form, so it has no underlying
            // control, and every method listed here throws.
            Assert.Throws<AxHost.InvalidActiveXStateException>(() => control.AboutBox());
            Assert.Throws<AxHost.InvalidActiveXStateException>(() => control.InitMainWnd());
            Assert.Throws<AxHost.InvalidActiveXStateException>(() => control.UnInitMainWnd());
            Assert.Throws<AxHost.InvalidActiveXStateException>(() => control.SetBKColor(0xFF0000));
            Assert.Throws<AxHost.InvalidActiveXStateException>(() => control.SetComBaudeRate("COM3", 115200));
            Assert.Throws<AxHost.InvalidActiveXStateException>(() => control.SetLang("en"));
            Assert.Throws<AxHost.InvalidActiveXStateException>(() => control.ShowAboutBox());
        }
    }
}
