/*
 * Tests of OBBAdriver's bluetooth state machine. Each test feeds scripted dongle reads through
 * ForwardDongleFeedback, then checks the lines sent, the other port calls and the states raised.
 * RecordingPort keeps every IOBBA call in order. Three helpers do the common steps: SetUpDongle
 * answers the LIST and the auth setting, SaveLastDevice stores the device an earlier link leaves
 * behind, and ConnectLastDevice takes the driver to Connecting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using MELTAZA.Vienna.MelriRex;
using Xunit;

namespace MELTAZA.Tests
{
    /// <summary>
    /// The port controller of a test: records what the driver asks of it
    /// </summary>
    class RecordingPort : IOBBA
    {
        /// <summary>
        /// Each sent line is recorded with a "Send " prefix, which Sent strips off.
        /// </summary>
        public readonly List<string> Calls = new List<string>();

        public IEnumerable<string> Sent
        {
            get { return Calls.Where(c => c.StartsWith("Send ")).Select(c => c.Substring(5)); }
        }

        public void EVRIMEX_SwitchedMode2CommandMode() { Calls.Add("CommandMode"); }
        public void EVRIMEX_SwitchedMode2DataMode() { Calls.Add("DataMode"); }
        public void EVRIMEX_Switch2CmdMode(bool high) { Calls.Add(high ? "DTR high" : "DTR low"); }
        public void EVRIMEX_Send2Adapter(string data) { Calls.Add("Send " + data); }
        public void EVRIMEX_StopPortComm() { Calls.Add("Stop"); }
    }

    public class DriverTests
    {
        const string Alpha = "00:07:80:00:00:01";
        const string Zeta = "00:07:80:00:00:02";

        readonly RecordingPort port = new RecordingPort();
        readonly OBBAdriver driver;
        readonly List<ConnectionState> states = new List<ConnectionState>();

        public DriverTests()
        {
            driver = new OBBAdriver(port);
            // Subscribed in the constructor, so that states holds every state from the first one
            // on.
            driver.ConnectionStateChanged += (sender, e) => states.Add(e.NewState);
        }

        /// <summary>
        /// The dongle's answer: frames ending in CR LF, all in one read
        /// </summary>
        void Dongle(params string[] frames)
        {
            // One call is one read. ("CALL 0", "NO CARRIER 0 ERROR 0") arrives as "CALL 0\r\nNO
            // CARRIER 0 ERROR 0\r\n".
            driver.ForwardDongleFeedback(Encoding.ASCII.GetBytes(string.Concat(frames.Select(f => f + "\r\n"))));
        }

        void SetUpDongle(string auth)
        {
            driver.StartBluetoothConnection();
            // The echo of LIST and "LIST 0", which reports no open link. The next read is the echo
            // of the auth setting, with the pin when one is set.
            Dongle("LIST", "LIST 0");
            Dongle(auth);
        }

        /// <summary>
        /// Saves Alpha as the last device, as an earlier connection leaves it
        /// </summary>
        void SaveLastDevice()
        {
            driver.PortSettings.BluetoothAddress = Alpha;
            driver.PortSettings.BluetoothName = "DynamicArm Alpha";
        }

        /// <summary>
        /// Calls the saved device and answers as a device that connects
        /// </summary>
        void ConnectLastDevice()
        {
            SaveLastDevice();
            SetUpDongle("SET BT AUTH *");
            Dongle("CALL " + Alpha + " 1101 RFCOMM");
            // The call is accepted and connected. The driver reaches Connecting only after the
            // "bionic_link ready" frame.
            Dongle("CALL 0", "CONNECT 0 RFCOMM 1 " + Alpha, "bionic_link ready");
            Assert.Equal(ConnectionState.Connecting, driver.GetConnectionState());
        }

        [Fact]
        public void AutomaticConnectionOffersMatchingDevicesSortedAndConnectsTheChosenOne()
        {
            SetUpDongle("SET BT AUTH *");
            Dongle("INQUIRY 5");
            // The device ending in 03 gets no NAME request, and the one named "Headset" is not
            // offered. Only Alpha and Zeta remain.
            Dongle("INQUIRY_PARTIAL " + Zeta + " 001f00", "INQUIRY_PARTIAL " + Alpha + " 5a1f00",
                "INQUIRY_PARTIAL 00:07:80:00:00:03 5a020c", "INQUIRY_PARTIAL 00:07:80:00:00:04 001f00");
            Dongle("INQUIRY 4", "INQUIRY " + Zeta + " 001f00", "INQUIRY " + Alpha + " 5a1f00",
                "INQUIRY 00:07:80:00:00:03 5a020c", "INQUIRY 00:07:80:00:00:04 001f00");
            Dongle("NAME " + Zeta, "NAME " + Zeta + " \"DynamicArm Zeta\"");
            Dongle("NAME " + Alpha, "NAME " + Alpha + " \"DynamicArm Alpha\"");
            Dongle("NAME 00:07:80:00:00:04", "NAME 00:07:80:00:00:04 \"Headset\"");

            Assert.Equal(new[] { "LIST", "SET BT AUTH *", "INQUIRY 5", "NAME " + Zeta, "NAME " + Alpha, "NAME 00:07:80:00:00:04" }, port.Sent);
            Assert.Equal(new[] { ConnectionState.BT_ConnectingDongle, ConnectionState.BT_ConfigureDongle, ConnectionState.BT_Inquiry,
                ConnectionState.BT_GetNames, ConnectionState.BT_SelectDevice }, states.ToArray());
            // Zeta was found first, yet the list is expected sorted by name.
            Assert.Equal(new[] { Alpha, Zeta }, driver.AvailableBluetoothDevices.Select(d => d.Address));
            Assert.Equal(new[] { "DynamicArm Alpha", "DynamicArm Zeta" }, driver.AvailableBluetoothDevices.Select(d => d.Name.Trim()));

            // A device missing from the list is refused, and nothing more is sent: still 6 lines.
            Assert.False(driver.CallBluetoothDevice(new BluetoothDevice("DynamicArm Beta", "00:07:80:00:00:09")));
            Assert.Equal(6, port.Sent.Count());

            Assert.True(driver.CallBluetoothDevice(driver.AvailableBluetoothDevices[0]));
            Dongle("CALL " + Alpha + " 1101 RFCOMM");
            Dongle("CALL 0", "CONNECT 0 RFCOMM 1 " + Alpha);
            // Data mode is not entered at CONNECT; it waits for the ready frame.
            Assert.DoesNotContain("DataMode", port.Calls);
            Dongle("bionic_link ready");

            Assert.Equal("CALL " + Alpha + " 1101 RFCOMM", port.Sent.Last());
            // Skip(5) passes over the five states of setup, inquiry and selection.
            Assert.Equal(new[] { ConnectionState.BT_CallingDevice, ConnectionState.BT_BluetoothUp, ConnectionState.Connecting }, states.Skip(5).ToArray());
            Assert.Equal("DataMode", port.Calls.Last());
            Assert.Equal(Alpha, driver.PortSettings.BluetoothAddress);
        }

        [Fact]
        public void LastDeviceIsCalledFirstWithThePinAndAFailedCallFallsBackToAnInquiry()
        {
            // The padded pin is trimmed and appended to the auth command, giving "SET BT AUTH *
            // 1234".
            driver.PortSettings.BluetoothAuthPin = " 1234 ";
            SaveLastDevice();
            SetUpDongle("SET BT AUTH * 1234");
            // With a saved device, the driver calls it right after the configuration and skips the
            // inquiry.
            Assert.Equal(ConnectionState.BT_CallingDevice, driver.GetConnectionState());

            Dongle("CALL " + Alpha + " 1101 RFCOMM");
            // NO CARRIER after an accepted call falls back to an inquiry.
            Dongle("CALL 0", "NO CARRIER 0 ERROR 0");

            Assert.Equal(new[] { "LIST", "SET BT AUTH * 1234", "CALL " + Alpha + " 1101 RFCOMM", "INQUIRY 5" }, port.Sent);
            Assert.Equal(ConnectionState.BT_Inquiry, driver.GetConnectionState());
        }

        [Fact]
        public void OldConnectionListedByTheDongleIsClosedBeforeSetup()
        {
            driver.StartBluetoothConnection();
            // "LIST 1" with one link line makes the driver close link 0 and list again before the
            // setup.
            Dongle("LIST", "LIST 1", "LIST 0 CONNECTED RFCOMM 668 0 0 3 8d 8d " + Alpha + " 1 OUTGOING");
            Assert.Equal(ConnectionState.BT_ClosingOldConnection, driver.GetConnectionState());

            Dongle("CLOSE 0", "NO CARRIER 0 ERROR 0");
            Dongle("LIST", "LIST 0");

            Assert.Equal(new[] { "LIST", "CLOSE 0", "LIST", "SET BT AUTH *" }, port.Sent);
            Assert.Equal(ConnectionState.BT_ConfigureDongle, driver.GetConnectionState());
        }

        [Fact]
        public void StopFromALinkSwitchesToCommandModeClosesTheLinkAndStopsThePort()
        {
            ConnectLastDevice();
            port.Calls.Clear();

            driver.StopBluetoothConnection();
            // From a link, stopping at once reports command mode and pulls DTR low. The CLOSE
            // waits for "READY." and the port stop waits for NO CARRIER.
            Assert.Equal(new[] { "CommandMode", "DTR low" }, port.Calls);
            Dongle("READY.");
            Dongle("CLOSE 0", "NO CARRIER 0 ERROR 0");

            Assert.Equal(new[] { "CommandMode", "DTR low", "Send CLOSE 0", "Stop" }, port.Calls);
            // SwitchDTR passes its level straight to the port.
            driver.SwitchDTR(true);
            Assert.Equal("DTR high", port.Calls.Last());
        }

        [Fact]
        public void StopFromAnInquiryCancelsItAndResetsTheDongle()
        {
            SetUpDongle("SET BT AUTH *");
            Dongle("INQUIRY 5", "INQUIRY_PARTIAL " + Alpha + " 001f00");
            port.Calls.Clear();

            driver.StopBluetoothConnection();
            // Stopping an inquiry sends IC, then RESET after the IC echo. The port stops after
            // "READY.".
            Dongle("IC");
            Dongle("RESET", "READY.");

            Assert.Equal(new[] { "Send IC", "Send RESET", "Stop" }, port.Calls);
            // Skip(3) passes over the dongle connection, configuration and inquiry states.
            Assert.Equal(new[] { ConnectionState.BT_CancelInquiry, ConnectionState.BT_ResettingDongle }, states.Skip(3).ToArray());
        }

        [Fact]
        public void StopWhileCallingWaitsForTheCallToEnd()
        {
            SaveLastDevice();
            SetUpDongle("SET BT AUTH *");
            Dongle("CALL " + Alpha + " 1101 RFCOMM");
            port.Calls.Clear();

            driver.StopBluetoothConnection();
            // During a call, the stop sends nothing until NO CARRIER ends the call. The state then
            // stays BT_CancelCallDevice.
            Assert.Empty(port.Calls);
            Dongle("CALL 0", "NO CARRIER 0 ERROR 0");

            Assert.Equal(new[] { "Stop" }, port.Calls);
            Assert.Equal(ConnectionState.BT_CancelCallDevice, driver.GetConnectionState());
        }

        [Fact]
        public void TimeoutWaitsForTheFrameThatAnotherThreadHandles()
        {
            SaveLastDevice();
            SetUpDongle("SET BT AUTH *");
            Dongle("CALL " + Alpha + " 1101 RFCOMM");
            Dongle("CALL 0", "CONNECT 0 RFCOMM 1 " + Alpha);
            driver.StopBluetoothConnection();
            // The starting values differ, so the test fails if the handler never runs.
            int callsBefore = -1, callsAfter = -2;
            // The handler holds the receiving thread for 2 s inside the BT_BluetoothUp
            // notification. Meanwhile the test thread pumps messages, so the driver's timers can
            // fire. Equal counts mean no port call was made while the frame was still being
            // handled.
            driver.ConnectionStateChanged += (sender, e) =>
            {
                if (e.NewState != ConnectionState.BT_BluetoothUp) return;
                callsBefore = port.Calls.Count;
                Thread.Sleep(2000);
                callsAfter = port.Calls.Count;
            };

            var receiver = new Thread(() => Dongle("bionic_link ready"));
            receiver.Start();
            while (receiver.IsAlive)
            {
                Application.DoEvents();
            }

            Assert.Equal(callsBefore, callsAfter);
        }

        [Fact]
        public void LinkLossCallsTheLastDeviceAgain()
        {
            ConnectLastDevice();
            port.Calls.Clear();

            // Losing DSR changes nothing on the port. Its return makes the driver switch to
            // command mode and call the saved device again.
            driver.ForwardDsRStatusChange(false);
            Assert.Empty(port.Calls);
            driver.ForwardDsRStatusChange(true);

            Assert.Equal(new[] { "CommandMode", "Send CALL " + Alpha + " 1101 RFCOMM" }, port.Calls);
            Assert.Equal(new[] { ConnectionState.BT_BluetoothDown, ConnectionState.BT_CallingDevice }, states.Skip(states.Count - 2).ToArray());
        }

        [Fact]
        public void UnansweredCommandForcesTheDongleIntoCommandModeByItsTimer()
        {
            driver.StartBluetoothConnection();
            // Nothing answers LIST here. The loop pumps messages for up to 5 s, so the driver's
            // timer can fire. It should force command mode by pulling DTR low, then send LIST
            // again after "READY.".
            DateTime deadline = DateTime.Now.AddSeconds(5);
            while (driver.GetConnectionState() == ConnectionState.BT_ConnectingDongle && DateTime.Now < deadline)
            {
                Application.DoEvents();
            }

            Assert.Equal(ConnectionState.BT_ForceCmdMode, driver.GetConnectionState());
            Assert.Equal(new[] { "Send LIST", "DTR low" }, port.Calls);
            Dongle("READY.");
            Assert.Equal(new[] { "LIST", "LIST" }, port.Sent);
        }
    }
}
