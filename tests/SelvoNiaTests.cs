/*
 * Tests the serial adapter and the port finder against a temporary folder of links, where each
 * comN link points either to a named pipe or to a path that does not exist. Each test class
 * creates its own PortFolder, which sets COMPORTS_DIR for the test and removes the folder in
 * Dispose. The adapter's error event is collected into a list, so the tests can check both the
 * codes and the texts in the order they were raised.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using SelvoNia;
using Xunit;

namespace MELTAZA.Tests
{
    public class ElbowConnectTests : IDisposable
    {
        readonly PortFolder ports = new PortFolder();
        readonly WElbowConnect adapter = new WElbowConnect();
        readonly List<string> errors = new List<string>();

        public ElbowConnectTests()
        {
            adapter.MyEvent += (code, text) => errors.Add(code + " " + text);
        }

        public void Dispose()
        {
            // The ports are closed before the folder is deleted, and the log variable is cleared
            // so that later tests start without logging.
            adapter.EVRIMEX_ClosePorts();
            Environment.SetEnvironmentVariable("ELBOWCONNECT_LOG", null);
            ports.Dispose();
        }

        [Fact]
        public void PortOpensSendsFetchesAndCloses()
        {
            // COM7 points to a FIFO, so the bytes the adapter writes come back when it reads, and
            // the port echoes the command.
            ports.Link(7, ports.Fifo("loopback"));
            byte[] command = Encoding.ASCII.GetBytes("LIST\r\n");
            byte[] feedback = new byte[64];
            int fetched = -1, number = 0;

            Assert.True(adapter.DLLLoaded);
            Assert.True(adapter.EVRIMEX_PortOpen(7, 9600));
            Assert.True(adapter.EVRIMEX_PortOpened(ref number));
            Assert.Equal(7, number);
            // Before anything is sent, the fetch gives 0 bytes rather than waiting for input.
            adapter.EVRIMEX_FeedbFetch(feedback, feedback.Length, ref fetched);
            Assert.Equal(0, fetched);
            Assert.True(adapter.EVRIMEX_DataSend(command, command.Length, command.Length));
            adapter.EVRIMEX_FeedbFetch(feedback, feedback.Length, ref fetched);
            Assert.Equal("LIST\r\n", Encoding.ASCII.GetString(feedback, 0, fetched));
            // dsr starts out true, so the assertion shows that the call really writes false.
            bool dsr = true;
            Assert.True(adapter.EVRIMEX_DSRgetState(ref dsr));
            Assert.False(dsr);
            Assert.True(adapter.EVRIMEX_Switch2CmdMode());
            Assert.True(adapter.SetObserver(IntPtr.Zero));
            Assert.True(adapter.OnWatchConnectionStop());

            Assert.True(adapter.EVRIMEX_ClosePorts());
            Assert.False(adapter.EVRIMEX_PortOpened(ref number));
            Assert.Empty(errors);
        }

        [Fact]
        public void ErrorsReachTheHandlersWithTheirText()
        {
            // There is no com8 link, so opening fails with -3; the send then fails with -1 because
            // no port is open, and the events arrive in that order.
            Assert.False(adapter.EVRIMEX_PortOpen(8, 9600));
            byte[] data = new byte[1];
            Assert.False(adapter.EVRIMEX_DataSend(data, 1, 1));

            Assert.Equal(new[] { "-3 the COM port could not be opened", "-1 no port is open" }, errors.ToArray());
        }

        [Fact]
        public void LogIsWrittenOnlyWhileItIsNamed()
        {
            string log = Path.Combine(ports.Folder, "adapter.log");
            // With ELBOWCONNECT_LOG unset, the call still returns true but writes no file.
            Assert.True(adapter.EVRIMEX_Log("lost", true, true));
            Assert.False(adapter.OBBAlogStateGet);
            Assert.False(File.Exists(log));

            // Once the variable names a file, all three state getters report true.
            Environment.SetEnvironmentVariable("ELBOWCONNECT_LOG", log);
            Assert.True(adapter.LogStateGet && adapter.OBBAlogStateGet && adapter.OBBAlogStateAllGet);
            // The expected text holds only the last two calls: "old" is dropped once "first " is
            // written with a true second argument, and a true third argument ends the line with a
            // newline.
            adapter.EVRIMEX_Log("old", true, true);
            adapter.EVRIMEX_Log("first ", true, false);
            adapter.EVRIMEX_Log("second", false, true);

            Assert.Equal("first second\n", File.ReadAllText(log));
        }
    }

    public class EVRIMEXFinderTests : IDisposable
    {
        readonly PortFolder ports = new PortFolder();

        public void Dispose()
        {
            ports.Dispose();
        }

        [Fact]
        public void PresentPortsAreListedByFriendlyNameInOrder()
        {
            // COM12 is linked before COM3, yet COM3 is listed first, so the order follows the port
            // number. COM4 points to a missing path and is left out.
            string second = ports.Link(12, ports.Fifo("ttyB"));
            string first = ports.Link(3, ports.Fifo("ttyA"));
            ports.Link(4, Path.Combine(ports.Folder, "unplugged"));

            Assert.Equal(new[] { first + " (COM3)", second + " (COM12)" }, EVRIMEXFinder.EnumerateDevicesFriendlyName("Ports"));
            // The "Keyboards" class gives null, not an empty array.
            Assert.Null(EVRIMEXFinder.EnumerateDevicesFriendlyName("Keyboards"));
        }

        [Fact]
        public void NoPresentPortGivesNull()
        {
            // Only a dangling link exists, so no port counts as present and the result is null.
            ports.Link(1, Path.Combine(ports.Folder, "unplugged"));

            Assert.Null(EVRIMEXFinder.EnumerateDevicesFriendlyName("Ports"));
        }
    }
}
