/*
 * A console program that connects a bluetooth dongle through the serial adapter, with itself as
 * the port controller that OBBAdriver calls back. The adapter and the driver are used only from
 * the Windows Forms message loop. A 50 ms timer pumps the adapter's feedback and DSR changes into
 * the driver. The same timer applies the lines that a background thread reads from the console.
 * State changes print the devices to choose from. Stopping the port comm closes the ports and ends
 * the message loop, which ends the program.
 */
using System;
using System.Collections.Concurrent;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using MELTAZA.Vienna.MelriRex;
using SelvoNia;

namespace BluetoothConnect
{
    /// <summary>
    /// The caller's part: the port controller over the serial adapter, handed to OBBAdriver.
    /// Usage: BluetoothConnect.exe &lt;COM port number&gt;
    /// </summary>
    class PortController : IOBBA
    {
        readonly WElbowConnect adapter = new WElbowConnect();
        /// <summary>
        /// The console reader thread fills this queue, and only Poll on the message loop thread
        /// empties it. That keeps every driver call on one thread.
        /// </summary>
        readonly ConcurrentQueue<string> typed = new ConcurrentQueue<string>();
        /// <summary>
        /// A Windows Forms timer ticks on the thread that runs Application.Run, so Poll never
        /// overlaps itself or the driver's callbacks.
        /// </summary>
        readonly System.Windows.Forms.Timer poll = new System.Windows.Forms.Timer { Interval = 50 };
        OBBAdriver driver;
        /// <summary>
        /// Holds the last DSR level reported, so that Poll forwards only changes.
        /// </summary>
        bool dsr;

        [STAThread]
        static int Main(string[] args)
        {
            int port;
            // Exit codes: 2 for a bad argument, 1 when the adapter DLL is not loaded or the port
            // does not open, 0 after the message loop has ended.
            if (args.Length != 1 || !int.TryParse(args[0], out port))
            {
                Console.WriteLine("Usage: BluetoothConnect.exe <COM port number>");
                return 2;
            }
            return new PortController().Run(port) ? 0 : 1;
        }

        bool Run(int port)
        {
            adapter.MyEvent += (code, text) => Console.WriteLine("Adapter error " + code + ": " + text);
            // The driver is created before the port is opened because the baud rate comes from its
            // PortSettings.
            driver = new OBBAdriver(this);
            driver.ConnectionStateChanged += OnConnectionStateChanged;
            if (!adapter.DLLLoaded || !adapter.EVRIMEX_PortOpen(port, driver.PortSettings.BaudRate))
            {
                return false;
            }
            // Reads the starting level, so that the first tick does not report it as a change.
            adapter.EVRIMEX_DSRgetState(ref dsr);

            // A background thread, because Console.ReadLine blocks and must not keep the process
            // alive after the message loop ends.
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    typed.Enqueue(line);
                }
            }) { IsBackground = true }.Start();

            poll.Tick += Poll;
            poll.Start();
            driver.StartBluetoothConnection();
            // Runs without a form until EVRIMEX_StopPortComm calls Application.ExitThread. Run
            // then returns true.
            Application.Run();
            return true;
        }

        void Poll(object sender, EventArgs e)
        {
            // Fetches at most 1024 bytes per tick. The array is cut to the bytes fetched, so 12
            // fetched bytes reach the driver as a 12-byte array.
            byte[] data = new byte[1024];
            int fetched = 0;
            adapter.EVRIMEX_FeedbFetch(data, data.Length, ref fetched);
            if (fetched > 0)
            {
                Array.Resize(ref data, fetched);
                driver.ForwardDongleFeedback(data);
            }

            bool dsrNow = dsr;
            // The feedback just forwarded can make the driver stop the port comm, which stops the
            // timer and closes the ports. The Enabled check then keeps the adapter from being read
            // again.
            if (poll.Enabled && adapter.EVRIMEX_DSRgetState(ref dsrNow) && dsrNow != dsr)
            {
                dsr = dsrNow;
                driver.ForwardDsRStatusChange(dsr);
            }

            string line;
            // In BT_SelectDevice, a number in range calls that device; with two devices, "1" calls
            // the second. In Connecting, any line stops the connection. Other lines are dropped.
            while (poll.Enabled && typed.TryDequeue(out line))
            {
                int index;
                if (driver.GetConnectionState() == ConnectionState.BT_SelectDevice && int.TryParse(line, out index)
                    && index >= 0 && index < driver.AvailableBluetoothDevices.Count)
                {
                    driver.CallBluetoothDevice(driver.AvailableBluetoothDevices[index]);
                }
                else if (driver.GetConnectionState() == ConnectionState.Connecting)
                {
                    driver.StopBluetoothConnection();
                }
            }
        }

        void OnConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e)
        {
            Console.WriteLine("State: " + e.NewState);
            if (e.NewState == ConnectionState.BT_SelectDevice)
            {
                for (int i = 0; i < driver.AvailableBluetoothDevices.Count; i++)
                {
                    BluetoothDevice device = driver.AvailableBluetoothDevices[i];
                    Console.WriteLine("  " + i + ": " + device.Name + " " + device.Address);
                }
                Console.WriteLine("Type the number of the device to call:");
            }
            else if (e.NewState == ConnectionState.Connecting)
            {
                // The driver's Connecting state follows the link's ready frame, so it is reported
                // to the user as connected.
                Console.WriteLine("Connected to " + driver.PortSettings.BluetoothName + "; press Enter to stop.");
            }
        }

        public void EVRIMEX_SwitchedMode2CommandMode()
        {
            Console.WriteLine("Dongle in command mode");
        }

        public void EVRIMEX_SwitchedMode2DataMode()
        {
            Console.WriteLine("Dongle in data mode");
        }

        /// <summary>
        /// A request for a high DTR has no adapter call and is ignored.
        /// </summary>
        public void EVRIMEX_Switch2CmdMode(bool high)
        {
            // The adapter offers only the DTR pulse that puts the dongle in command mode
            if (!high)
            {
                adapter.EVRIMEX_Switch2CmdMode();
            }
        }

        public void EVRIMEX_Send2Adapter(string data)
        {
            // Each command goes out as one ASCII line ending in CR LF.
            byte[] line = Encoding.ASCII.GetBytes(data + "\r\n");
            adapter.EVRIMEX_DataSend(line, line.Length, line.Length);
        }

        public void EVRIMEX_StopPortComm()
        {
            // The timer is stopped before the ports close, so Poll makes no adapter call on a
            // closed port.
            poll.Stop();
            adapter.EVRIMEX_ClosePorts();
            Console.WriteLine("Port communication stopped");
            Application.ExitThread();
        }
    }
}
