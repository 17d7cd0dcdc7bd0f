/*
 * Tests of the feedback checks of DongleCmd that the driver's state machine depends on. Frame
 * stores a received frame as Feedback's temporary frame. Each check then compares it with the last
 * command or a given text and sets Status from the result.
 */
using System.Linq;
using System.Text;
using MELTAZA.Vienna.MelriRex;
using Xunit;

namespace MELTAZA.Tests
{
    /// <summary>
    /// The feedback rules of DongleCmd that the driver's state machine rests on
    /// </summary>
    public class DongleCmdTests
    {
        /// <summary>
        /// Starts in CmdSent, as right after a List command has been sent.
        /// </summary>
        readonly DongleCmd cmd = new DongleCmd(DongleCommands.List, DongleCmdStatus.CmdSent);

        void Frame(string text)
        {
            cmd.Feedback.StoreTemp(Encoding.ASCII.GetBytes(text));
        }

        [Fact]
        public void EchoMustMatchTheCommandWordForWordAndIsConsumed()
        {
            cmd.LastCmd = DongleCommands.CallAddress;
            // The echo differs only by a double space and is refused. Status stays CmdSent, yet
            // the frame is still consumed and Tmp becomes null.
            Frame("CALL  BluetoothAddress 1101 RFCOMM");
            Assert.False(cmd.CheckCmdEcho());
            Assert.Equal(DongleCmdStatus.CmdSent, cmd.Status);
            Assert.Null(cmd.Feedback.Tmp);

            Frame("CALL BluetoothAddress 1101 RFCOMM\r\n");
            Assert.True(cmd.CheckCmdEcho());
            Assert.Equal(DongleCmdStatus.CmdEchoReceived, cmd.Status);
        }

        [Fact]
        public void AcceptedIsAnExactMatchOrAnyFrameWithoutSyntax()
        {
            cmd.LastCmd = DongleCommands.CallAddress;
            // "CALL 1" is a syntax error and "CALL 0" is accepted. For List, "SYNTAX ERROR" is
            // refused and "LIST 0" is accepted.
            Frame("CALL 1");
            Assert.False(cmd.CheckCmdAccepted());
            Assert.Equal(DongleCmdStatus.SyntaxError, cmd.Status);
            Frame("CALL 0");
            Assert.True(cmd.CheckCmdAccepted());
            Assert.Null(cmd.Feedback.Tmp);

            cmd.LastCmd = DongleCommands.List;
            Frame("SYNTAX ERROR");
            Assert.False(cmd.CheckCmdAccepted());
            Frame("LIST 0");
            Assert.True(cmd.CheckCmdAccepted());
            Assert.Equal(DongleCmdStatus.CmdAccepted, cmd.Status);
            Assert.True(cmd.CheckFeedback());
        }

        [Fact]
        public void FeedbackComparesWholeFramesPrefixesOrJoinedText()
        {
            // " NO CARRIER " matches only with a count of 2, a text longer than the frame never
            // matches, and the whole frame matches without a count. The full-string check matches
            // "NOCARRIER" but not "NO CARRIER".
            Frame("NO CARRIER 0 ERROR 0");
            Assert.False(cmd.CheckFeedback(" NO CARRIER "));
            Assert.True(cmd.CheckFeedback(" NO CARRIER ", 2));
            Assert.False(cmd.CheckFeedback("NO CARRIER 0 ERROR 0 X", 6));
            Assert.True(cmd.CheckFeedback("NO CARRIER 0 ERROR 0"));
            Assert.True(cmd.CheckFeedbackFullString("NOCARRIER"));
            Assert.False(cmd.CheckFeedbackFullString("NO CARRIER"));
        }

        [Fact]
        public void ReadsAreSplitIntoFramesAtCrLf()
        {
            // Empty frames between CR LF pairs are dropped. The tail with only an LF stays a
            // frame, with the LF kept.
            byte[][] frames = cmd.SeparateFrames(Encoding.ASCII.GetBytes("\r\nLIST\r\nLIST 0\r\n\r\nREADY.\n"));

            Assert.Equal(new[] { "LIST", "LIST 0", "READY.\n" }, frames.Select(f => Encoding.ASCII.GetString(f)).ToArray());
        }
    }
}
