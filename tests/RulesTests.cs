/*
 * Checks small helper rules one by one: string-to-int conversion, serial port numbering, the two
 * waits, Bluetooth device ordering and COM port setting defaults. Each fact builds its own
 * objects, so the tests share no state and can run in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MELTAZA.Vienna.MelriRex;
using MELTAZA.Vienna.MelriRex.Common;
using SelvoNia;
using Xunit;

namespace MELTAZA.Tests
{
    /// <summary>
    /// The small rules that the driver and the adapter access rest on
    /// </summary>
    public class RulesTests
    {
        [Fact]
        public void ConvStr2IntKeepsTheValueOnFailure()
        {
            // The starting 7 is replaced by a successful parse of " 42", so a leading space is
            // accepted; the failed parses that follow must leave 42 in place.
            int value = 7;
            Assert.True(EVRIMEXTools.ConvStr2Int(" 42", ref value));
            Assert.Equal(42, value);
            Assert.False(EVRIMEXTools.ConvStr2Int("4x", ref value));
            Assert.False(EVRIMEXTools.ConvStr2Int(null, ref value));
            Assert.Equal(42, value);
        }

        [Fact]
        public void SerialPortShowsItsNameAndKeepsOnlyPositivePortNumbers()
        {
            // Setting the number to 0 afterwards reads back as -1, so a zero port number is not
            // kept.
            var port = new SelvoNia.SerialPort("COM3 (EVRIMEX)", 5) { PortNumber = 3 };
            Assert.Equal("COM3 (EVRIMEX)", port.ToString());
            Assert.Equal(3, port.PortNumber);
            port.PortNumber = 0;
            Assert.Equal(-1, port.PortNumber);
        }

        [Fact]
        public void WaitReturnsOnlyAfterTheInterval()
        {
            // One blocking and one non-blocking wait of 150 ms each must together take at least
            // 300 ms of wall-clock time.
            DateTime start = DateTime.Now;
            Misc.Wait(150, true);
            Misc.WaitNonBlocking(150);
            Assert.True(DateTime.Now - start >= TimeSpan.FromMilliseconds(300));
        }

        [Fact]
        public void BluetoothDevicesSortByNameWithoutNameFirst()
        {
            // After sorting, the unnamed device (address 2) comes first, then "DynamicArm A"
            // before "DynamicArm b".
            var devices = new List<BluetoothDevice>
            {
                new BluetoothDevice("DynamicArm b", "3"), new BluetoothDevice(null, "2"), new BluetoothDevice("DynamicArm A", "1")
            };
            devices.Sort();
            Assert.Equal(new[] { "2", "1", "3" }, devices.Select(d => d.Address).ToArray());
        }

        [Fact]
        public void ComPortSettingsStartAtCom1With9600AndTrimThePin()
        {
            // The pin setter strips the surrounding space and tab, while a null pin throws
            // NullReferenceException instead of being stored.
            var settings = new ComPortSettings { BluetoothAuthPin = " 0000\t" };
            Assert.Equal("0000", settings.BluetoothAuthPin);
            Assert.Equal("COM1", settings.PortName);
            Assert.Equal(9600, settings.BaudRate);
            Assert.Throws<NullReferenceException>(() => settings.BluetoothAuthPin = null);
        }
    }
}
