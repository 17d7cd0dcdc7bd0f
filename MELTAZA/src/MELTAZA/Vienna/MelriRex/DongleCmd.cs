using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

namespace MELTAZA.Vienna.MelriRex
{

    /// <summary>
    /// This struct encapsulates a bluetooth command
    /// </summary>
    public struct DongleCommand
    {
        /// <summary>
        /// The last command sent to the bluetooth dongle
        /// </summary>
        public string Cmd;

        /// <summary>
        /// The expected bluetooth dongle response to the last command if no error occured
        /// </summary>
        public string CmdAccepted;

        /// <summary>
        /// The expected additional response by the bluetooth dongle if the command was accepted
        /// Maybe empty if only a command accepted response is expected.
        /// </summary>
        public string ExpectedFb;

        /// <summary>
        /// The timeout to use for this command
        /// </summary>
        public int Timeout;

        /// <summary>
        /// Indicates whether the command accepted string is supplied by the dongle after the command echo
        /// If AcceptedAfterEcho is false then the command accepted string appears directly after the command.
        /// This leads to the following feedback from the dongle:
        /// [Command Echo][CR/LF][Result Code][CR/LF][Optional event result][CR/LF]
        /// 
        /// If AcceptedAfterEcho is true then the command is preceded by its accepted response.
        /// This leads to the following feedback from the dongle:
        /// [Result-Code][CR/LF][Command Echo][CR/LF][Optional event result][CR/LF]
        /// 
        /// The result code of the second example is easier to handle since no multiple event codes are to be expected.
        /// Using this param (if possible, meaning the dongle can be configured suitably) should lead to faster event
        /// code processing.
        /// 
        /// Commands that can be configured to use this param:
        /// CALL, CLOSE, SELECT
        /// </summary>
        public bool AcceptedAfterEcho;

        /// <summary>
        /// Constructor to initialize bluetooth command
        /// </summary>
        /// <param name="cmd">The command to use when communicating with the dongle</param>
        /// <param name="acceptedAfterEcho">Indicates whether the command accepted code is returned by the dongle directly after a successful command echo or directly after the command itself </param>
        /// <param name="cmdAccepted">The expected return code for this command if accepted by the bluetooth dongle</param>
        /// <param name="expectedFb">The expected string feedback by the dongle for this command</param>
        /// <param name="timeout">The timeout to use for this command</param>
        public DongleCommand(string cmd, bool acceptedAfterEcho, string cmdAccepted, string expectedFb, int timeout)
        {
            this.Cmd = cmd;
            this.CmdAccepted = cmdAccepted;
            this.ExpectedFb = expectedFb;
            this.Timeout = timeout;
            this.AcceptedAfterEcho = acceptedAfterEcho;
        }
    }

    /// <summary>
    /// This class is a dongle command handler for sending bluetooth commands to a bluetooth dongle
    /// 
    /// </summary>
    public class DongleCmd
    {
       

        /// <summary>
        /// The Bluetooth command and communication status
        /// </summary>
        public DongleCmdStatus Status;

        /// <summary>
        /// The last bluetooth command sent
        /// </summary>
        public DongleCommand LastCmd;

        /// <summary>
        /// The command feedback from the bluetooth dongle
        /// </summary>
        public DongleFeedbackBuffer Feedback;

        /// <summary>
        /// This variable is for internal (temporary) use and can be used if a dongle command is complicated and needs more states than one.
        /// </summary>
        public int ProcessingState;

        /// <summary>
        /// This variable is for internal (temporary) use and can be used if a dongle command is complicated and needs more states than one.
        /// </summary>
        public int TmpCnt1;

        /// <summary>
        /// This variable is for internal (temporary) use and can be used if a dongle command is complicated and needs more states than one.
        /// </summary>
        public int TmpCnt2;

        /// <summary>
        /// The BluetoothDevice that may be connected to based on the management criterias
        /// </summary>
        public BluetoothDevice SelectedDevice;

        /// <summary>
        /// The available bluetooth devices
        /// </summary>
        public List<BluetoothDevice> BluetoothDevices;

        /// <summary>
        /// The addresses of the available bluetooth devices
        /// </summary>
        public List<string> BluetoothAddrs;

        /// <summary>
        /// The number of sucessfully processed inquiries
        /// As there might be more bluetooth devices available than we is omitted by the bt inquiry every inquiry might reveal 
        /// new addresses until the max number (defined by the devices inquiry timeout and the numof results is achieved)
        /// </summary>
        public int AddressesProcessed;

        /// <summary>
        /// This event is called when the associated dongle command timer has elapsed
        /// This is needed to check whether a command was accepted by the device (or there is no valid response)
        /// </summary>
        public event EventHandler CmdTimeoutTick
        {
            add
            {
                dongleCmdTimer.Tick += value;
            }

            remove
            {
                dongleCmdTimer.Tick -= value;
            }
        }

        /// <summary>
        /// The timer for the bluetooth dongle responses
        /// </summary>
        public System.Windows.Forms.Timer dongleCmdTimer;

        

        /// <summary>
        /// Stores the bluetooth dongle feedback for the last command 
        /// </summary>
        public class DongleFeedbackBuffer
        {
            /// <summary>
            /// A temporary storage for the last feedback
            /// </summary>
            private string[] tmp;

            /// <summary>
            /// A temporary storage for the last feedback
            /// </summary>
            public string[] Tmp
            {
                get { return tmp; }
                set { tmp = value; }
            }

           /// <summary>
            /// Converts a byte array to a string array and stores it in the feedback member
           /// </summary>
           /// <param name="data"> byte array that should be converted to the feedback member array</param>
            public void StoreTemp(byte[] data)
            {

                this.tmp = ConvertToStringArr(data);
            }

            /// <summary>
            /// Converts a byte array to a string array
            /// </summary>
            /// <param name="data">byte array that should be converted</param>
            /// <returns>The resulting string array</returns>
            private string[] ConvertToStringArr(byte[] data)
            {
                // Bytes above 0x7F decode as '?', and an empty reply yields an array holding a
                // single empty word.
                string intermediate = Encoding.ASCII.GetString(data);
                intermediate = intermediate.Trim();

                // Split string into word array
                string[] words = intermediate.Split(new char[] { ' ' });

                return words;
            }

        }

       

        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="lastCmd">The last bluetooth dongle command</param>
        /// <param name="status">The bluetooth dongle status</param>
        public DongleCmd(DongleCommand lastCmd, DongleCmdStatus status)
        {
            Status = status;
            LastCmd = lastCmd;
            Feedback = new DongleFeedbackBuffer();
            BluetoothDevices = new List<BluetoothDevice>();
            BluetoothAddrs = new List<string>();
            // Each DongleCmd has its own timer; CmdTimeoutTick subscribes directly to its Tick
            // event, which is raised on the UI thread.
            dongleCmdTimer = new System.Windows.Forms.Timer();
        }

        /// <summary>
        /// Analyzes if the last bluetooth dongle response was a command echo and if so sets the appropriate bluetooth
        /// dongle command status
        /// </summary>
        /// <returns>True if the last command was echoed successfully false otherwise</returns>
        public bool CheckCmdEcho()
        {
            // The echo is compared word by word against the command split on single spaces, so
            // spacing in Cmd must match the dongle echo exactly.
            string[] expectedFeedback = LastCmd.Cmd.Split(new char[] { ' ' });
            bool ret;
            if (CompareFeedbackStrings(expectedFeedback, Feedback.Tmp))
            {
                Status = DongleCmdStatus.CmdEchoReceived;
                ret = true;
            }
            else
            {
                ret = false;
            }

            // Feedback is consumed here whether or not the echo matched, so the next check needs a
            // newly stored frame.
            Feedback.Tmp = null;
            return ret;
        }

        /// <summary>
        /// Analyzes if the last bluetooth dongle response was a command accepted response and if so sets the appropriate
        /// bluetooth dongle command status
        /// </summary>
        /// <returns>True if the last command was accepted successfully false otherwise</returns>
        public bool CheckCmdAccepted()
        {
            bool ret;
            // A non-empty CmdAccepted must match the whole frame exactly; an empty one accepts any
            // frame that has no word containing "SYNTAX".
            if (LastCmd.CmdAccepted != "")
            {
                string[] expectedFeedback = LastCmd.CmdAccepted.Split(new char[] { ' ' });
                if (CompareFeedbackStrings(expectedFeedback, Feedback.Tmp))
                {
                    ret = true;
                }
                else
                {
                    ret = false;
                }
                // Feedback is consumed only on the exact-match path; the SYNTAX scan leaves Tmp in
                // place so CheckFeedback can still read the same frame.
                Feedback.Tmp = null;
            }
            else
            {
                // All code other than SYNTAX ERROR
                ret = true;
                // Tmp must be set before this runs, otherwise the foreach throws on null.
                foreach (String feedbackString in Feedback.Tmp)
                {
                    if (feedbackString.IndexOf("SYNTAX") != -1)
                    {
                        ret = false;
                        break;
                    }
                }
            }

            // Any failure is recorded as SyntaxError, including an exact-match mismatch that holds
            // no SYNTAX text.
            if (ret)
            {
                Status = DongleCmdStatus.CmdAccepted;
            }
            else
            {
                Status = DongleCmdStatus.SyntaxError;
            }

            return ret;
        }

        /// <summary>
        /// Checks whether the bluetooth dongle feedback for the last command is the expected one.
        /// </summary>
        /// <param name="expectedFeedback">The expected feedback by the bluetooth dongle</param>
        /// <returns>True if the actual feedback equal the expected one, false otherwise</returns>
        public bool CheckFeedback(string expectedFeedback)
        {
            // Trimming the expected text keeps leading or trailing blanks from producing empty
            // words that would break the length check.
            expectedFeedback = expectedFeedback.Trim();
            string[] words = expectedFeedback.Split(new char[] { ' ' });
            return CompareFeedbackStrings(Feedback.Tmp, words);
        }

        /// <summary>
        /// Checks whether the bluetooth dongle feedback for the last command is the one expected for the last command
        /// </summary>
        /// <returns>True if the actual feedback equal the expected one, false otherwise</returns>
        public bool CheckFeedback()
        {
            // The ExpectedFb templates in DongleCommands still hold AddrPlaceHolder, so callers
            // that need a real address must substitute it and use the string overload.
            string[] expectedFeedback = LastCmd.ExpectedFb.Split(new char[] { ' ' });
            return CompareFeedbackStrings(Feedback.Tmp, expectedFeedback);
        }

        /// <summary>
        /// Checks whether the bluetooth dongle feedback for the last command is the expected one up to num Items
        /// </summary>
        /// <param name="expectedFeedback">The expected feedback by the bluetooth dongle</param>
        /// <param name="numItems">The number of items to use for comparision</param>
        /// <returns>True if the actual feedback equal the expected one, false otherwise</returns>
        public bool CheckFeedback(string expectedFeedback, int numItems)
        {
            expectedFeedback = expectedFeedback.Trim();
            string[] words = expectedFeedback.Split(new char[] { ' ' });
            // Prefix match: with numItems 2, "CALL 0" matches a frame "CALL 0 xyz"; numItems 0
            // falls back to a full-length comparison.
            return CompareFeedbackStrings(Feedback.Tmp, words, numItems);
        }

        /// <summary>
        /// Checks whether the bluetooth dongle feedback for the last command contains a specific string
        /// </summary>
        /// <param name="expectedStr">The text string expected in the feedback for the last command</param>
        /// <returns>True if the expected string was returned by the bluetooth dongle, false otherwise</returns>
        public bool CheckFeedbackFullString(string expectedStr)
        {
            string feedbackStr = "";
            // Words are joined without spaces, so a search text that spans two words must be given
            // without the space, e.g. "NOCARRIER".
            foreach (string s in Feedback.Tmp)
            {
                feedbackStr += s;
            }

            bool ret = false;
            if (feedbackStr.IndexOf(expectedStr) != -1)
            {
                ret = true;
            }

            return ret;
        }
        


        /// <summary>
        /// Reset the bluetooth dongle command status (no dongle command sent)
        /// </summary>
        public void Reset()
        {
            Status = DongleCmdStatus.None;
            Feedback.Tmp = null;
            ProcessingState = 0;
            TmpCnt1 = 0;
            TmpCnt2 = 0;
            // Stopping the timer here keeps a stale tick from the previous command from being read
            // as a lost connection.
            ClearCmdTimeout();
        }
        
        
        /// <summary>
        /// Sets a command timeout for the last bluetooth dongle command
        /// There are commands that take longer to execute or commands that return no command accepted code.
        /// If these commands have timed out the bluetooth dongle connection is deemed lost.
        /// </summary>
        public void SetCmdTimeout(int timeout)
        {
            // The timer is disabled before the interval is changed so the countdown restarts from
            // zero; the interval must be positive or setting it throws.
            dongleCmdTimer.Enabled = false;
            dongleCmdTimer.Interval = timeout;
            dongleCmdTimer.Enabled = true;
        }

        /// <summary>
        /// Clears the last command timeout so no conclusion about lost bluetooth dongle connection should be drawn based on dongle
        /// command timeout.
        /// </summary>
        public void ClearCmdTimeout()
        {
            dongleCmdTimer.Enabled = false;
        }

        /// <summary>
        /// Prepares the managed code for inquiring new bluetooth devices
        /// </summary>
        public void PrepareInquiry()
        {
            // All inquiry results are cleared together, which keeps BluetoothDevices,
            // BluetoothAddrs and AddressesProcessed consistent.
            SelectedDevice = null;
            BluetoothDevices.Clear();
            BluetoothAddrs.Clear();
            AddressesProcessed = 0;
        }

        /// <summary>
        /// Compares two feedback strings
        /// </summary>
        /// <param name="s1">The expected feedback strings</param>
        /// <param name="s2">The actual feedback strings</param>
        /// <returns>True if expected and actual strings are the same</returns>
        private bool CompareFeedbackStrings(string[] s1, string[] s2)
        {
            return CompareFeedbackStrings(s1, s2, 0);
        }

        /// <summary>
        /// The feedback strings to compare up to num items
        /// </summary>
        /// <param name="s1">The expected feedback strings</param>
        /// <param name="s2">The actual feedback strings</param>
        /// <param name="numItems">The number of items to use for comparision</param>
        /// <returns>True if expected and actual strings are the same</returns>
        private bool CompareFeedbackStrings(string[] s1, string[] s2, int numItems)
        {
            bool ret = true;
            // numItems 0 means compare everything, and it requires equal lengths; any other value
            // compares only the first numItems words and needs both arrays to hold at least that
            // many.
            if (numItems == 0)
            {
                if (s1.Length != s2.Length)
                {
                    ret = false;
                }
                else
                {
                    numItems = s1.Length;
                }
            }
            else if ((s1.Length < numItems) || (s2.Length < numItems))
            {
                ret = false;
            }

            if (ret)
            {
                for (int i = 0; i < numItems; i++)
                {
                    // Comparison is ordinal and case-sensitive, so "ready." does not match
                    // "READY.".
                    if (s1[i] != s2[i])
                    {
                        ret = false;
                        break;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Separates the byte arrays for the bluetooth command responses into string array
        /// </summary>
        /// <param name="data">Byte array returned by the bluetooth dongle</param>
        /// <returns>Returns the separated string array</returns>
        public byte[][] SeparateFrames(byte[] data)
        {
            //Convert array to string
            string dataStr = Encoding.ASCII.GetString(data);

            // Trim returns a new string that is discarded, so surrounding whitespace here is
            // dropped only when Split removes empty entries.
            dataStr.Trim();

            // Split string into word array
            string[] words = dataStr.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            byte[][] retArr = new byte[words.Length][];
            for (int i = 0 ; i < words.Length ; i++)
            {
                retArr[i] = Encoding.ASCII.GetBytes(words[i]);
            }

            return retArr;

        }

        
    }
}
