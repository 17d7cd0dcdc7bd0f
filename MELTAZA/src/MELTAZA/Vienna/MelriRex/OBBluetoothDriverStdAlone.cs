/*
 * Drives a Bluetooth serial dongle through a state machine, from first contact to an open data
 * link and back down. Incoming bytes enter through ProcessDongleFeedback and are split into
 * frames. ProcessDongleFrame handles each frame under lock(this), dispatching on connectionState,
 * then on dongleCmd.Status and ProcessingState, and sends the next command through
 * SendCmdToBTDongle. The usual path runs LIST with a close of any listed entries, then
 * authentication setup. Next comes either a direct call of the stored address or an inquiry with
 * name lookup and device choice, then the call itself and data mode. dongleCmd_CmdTimeoutTick
 * takes the same lock when a reply is late, while Disconnect and HandleBluetoothStatusChange start
 * teardown or a recall and pass intent to later frames through cancelRequest and the state.
 */
using System;
using System.Data;
using System.IO.Ports;
using System.Collections.Generic;
using System.Collections;
using System.Threading;
using MELTAZA.Vienna.MelriRex;
using MELTAZA.Vienna.MelriRex.Common;

namespace MELTAZA.Vienna.MelriRex
{
	public class OBBluetoothDriverStdAlone
	{
		/// <summary>
		/// Per-command state shared by sending, frame parsing and the timeout handler: last
		/// command, Status, ProcessingState, the counters TmpCnt1 and TmpCnt2, and the inquiry
		/// address and device lists.
		/// </summary>
		DongleCmd dongleCmd = new DongleCmd(DongleCommands.NoCmd, DongleCmdStatus.None);
		Queue<string[]> feedbackDongle = new Queue<string[]>();

		ConnectionStateChangedEventHandler connectionStateChanged;

		public event ConnectionStateChangedEventHandler ConnectionStateChanged
		{
			add { connectionStateChanged += value; }
			remove { connectionStateChanged -= value; }
		}

		ArrayList buffer = new ArrayList();

		/// <summary>
		/// Exposed through both DSRStausLine and DsrStatus; HandleBluetoothStatusChange takes a
		/// parameter of the same name and does not write this field.
		/// </summary>
		bool dsrStatus;

		public bool DSRStausLine
		{
			get { return dsrStatus; }
		}

		bool isConnected = false;

		public bool IsConnected
		{
			get { return isConnected; }
			set { isConnected = value; }
		}

		protected ConnectionState connectionState;

		List<BluetoothDevice> availableBluetoothDevices = new List<BluetoothDevice>();

		bool tryLastDeviceFirst;

		bool connectIfOnlyOneDevice;

		/// <summary>
		/// Marks that the selected address has had its direct attempt; the first failed call falls
		/// back to an inquiry, and later failures resend the call instead. Cleared by
		/// CloseConnection.
		/// </summary>
		bool lastDeviceTried = false;

		bool bluetoothUp = false;

		protected bool connectingViaDongle = false;

		/// <summary>
		/// Set by Disconnect while an inquiry, name lookup or call is in flight; the frame and
		/// timeout handlers check it at their next step and tear down. Cleared only by
		/// CloseConnection.
		/// </summary>
		bool cancelRequest = false;
		public bool CancelRequest
		{
			get { return cancelRequest; }
		}

		OBBAdriver drv;

		public bool DsrStatus
		{
			get { return dsrStatus; }
			set { dsrStatus = value; }
		}

		// connection state
		public ConnectionState ConnectionState
		{
			get { return connectionState; }
			// The setter assigns the field, then SetConnectionState assigns it again, logs it and
			// raises ConnectionStateChanged, so setting the property equals calling
			// SetConnectionState.
			set
			{
				connectionState = value;
				SetConnectionState(connectionState);
			}
		}

		// trying to connect established device
		public bool TryLastDeviceFirst
		{
			get { return tryLastDeviceFirst; }
			set { tryLastDeviceFirst = value; }
		}

		// connect if inquiry returns only one device
		public bool ConnectIfOnlyOneDevice
		{
			get { return connectIfOnlyOneDevice; }
			set { connectIfOnlyOneDevice = value; }
		}

		public List<BluetoothDevice> AvailableBluetoothDevices
		{
			get { return availableBluetoothDevices; }
		}

		public bool ConnectingViaDongle
		{
			get { return connectingViaDongle; }
			set { connectingViaDongle = value; }
		}

		public DongleCmd DongleCmd
		{
			get { return dongleCmd; }
		}

		/// <summary>
		/// Subscribing here is what lets a command that gets no answer in time reach
		/// dongleCmd_CmdTimeoutTick.
		/// </summary>
		public OBBluetoothDriverStdAlone(OBBAdriver drv)
		{
			this.drv = drv;

			// command timeout event
			dongleCmd.CmdTimeoutTick += new EventHandler(dongleCmd_CmdTimeoutTick);
		}

		public void SendCmdToBTDongle(DongleCommand cmd)
		{
			// A command goes out only when Status is None; otherwise the call does nothing and
			// gives no signal, so the handlers in this class call dongleCmd.Reset() right before
			// most follow-up sends. LastCmd is kept so retries can resend it, and Status CmdSent
			// routes the next frame through the echo check in ProcessDongleFrame.
			if (this.DongleCmd.Status == DongleCmdStatus.None) // dongle was just reset/the mode (cmd vs data) was just changed
			{
				drv.SendCmdBTDongle(cmd.Cmd);

				// store last cmd
				this.DongleCmd.LastCmd = cmd;
				// command sent
				this.DongleCmd.Status = DongleCmdStatus.CmdSent;

				// set command timeout
				this.DongleCmd.SetCmdTimeout(cmd.Timeout);                
			}
		}
		/// <summary>
		/// No command text is sent: the mode switch is signalled by drv.SwitchDTR(false), and
		/// Status is set straight to CmdAccepted, so the echo check in ProcessDongleFrame is
		/// skipped and the BT_ForceCmdMode or BT_SwitchingToCmdMode handler compares the reply with
		/// SwitchToCmdMode's expected feedback.
		/// </summary>
		public void SwitchToCmdMode()
		{
			dongleCmd.LastCmd = DongleCommands.SwitchToCmdMode;
			dongleCmd.Status = DongleCmdStatus.CmdAccepted;
			dongleCmd.SetCmdTimeout(DongleCommands.SwitchToCmdMode.Timeout);

			// switch modes on dongle
			drv.SwitchDTR(false);
		}

		public void Disconnect()
		{
			// lock(this) is re-entrant on the same thread, which matters because
			// ProcessDongleFrame and the timeout handler call Disconnect while already holding it.
			lock (this)
			{

				// Already disconnected: the state is set again, which re-raises the event and
				// closes the log file, and nothing else happens.
				if (ConnectionState == ConnectionState.Disconnected)
				{
					SetConnectionState(ConnectionState.Disconnected);
					return;
				}

				IsConnected = false;

				// close connection via dongle
				if (ConnectingViaDongle &&
					(this.ConnectionState == ConnectionState.Connecting || 
					this.ConnectionState == ConnectionState.Connected ||
					this.ConnectionState == ConnectionState.DeviceLost))
				{
					// An open link via the dongle is torn down in steps: a DTR switch to command
					// mode, then a CloseConnection command in BT_ClosingBluetooth, whose success
					// calls Disconnect again and ends in CloseConnection.
					drv.InitForCmdMode();

					// close connection via dongle when open
					SetConnectionState(ConnectionState.BT_SwitchingToCmdMode);
					SwitchToCmdMode();
				}
				else if (ConnectingViaDongle && this.ConnectionState == ConnectionState.BT_Inquiry)
				{
					// During an inquiry the inquiry is cancelled first; BT_CancelInquiry leads to
					// BT_ResettingDongle, which sees cancelRequest and calls Disconnect.
					this.DongleCmd.Reset();
					SetConnectionState(ConnectionState.BT_CancelInquiry);
					SendCmdToBTDongle(DongleCommands.InquiryCancel);

					cancelRequest = true;
				}
				else if (this.ConnectionState == ConnectionState.BT_CallingDevice ||
					this.ConnectionState == ConnectionState.BT_GetNames)
				{
					// other state -> wait until connection sucessfully established or current activity is (possibly) canceled
					cancelRequest = true;
				}
				else
				{
					// Callers inside the state machine set BT_CancelGetNames, BT_CancelCallDevice
					// or a closing state before calling Disconnect, which makes this branch run
					// rather than the one that only sets cancelRequest.
					CloseConnection();
				}
			}
		}

		public void SetSelectedBtDevice()
		{
			// Copies the device chosen during inquiry into the port settings;
			// dongleCmd.SelectedDevice has to be set, and CloseConnection sets it to null.
			drv.PortSettings.BluetoothAddress = dongleCmd.SelectedDevice.Address;
			drv.PortSettings.BluetoothName = dongleCmd.SelectedDevice.Name;
		}

		public bool CallBluetoothDevice(BluetoothDevice device)
		{
			bool deviceExist = false;

			// Only acts while waiting for the user to pick a device; in any other state, or when
			// no entry in availableBluetoothDevices has the same name and address, nothing is sent
			// and false is returned.
			if (connectionState == ConnectionState.BT_SelectDevice)
			{
				// determine, if device really exists
				foreach (BluetoothDevice d in availableBluetoothDevices)
				{
					if (device.Name == d.Name &&
						device.Address == d.Address)
					{
						deviceExist = true;
					}
				}

				if (deviceExist)
				{
					// From here the BT_CallingDevice handler waits for the echo, the acceptance
					// and feedback naming this address, as on the automatic paths.
					SetConnectionState(ConnectionState.BT_CallingDevice);

					drv.PortSettings.BluetoothAddress = device.Address;
					drv.PortSettings.BluetoothName = device.Name;

					DongleCommand cmd = DongleCommands.CallAddress;
					cmd.Cmd = cmd.Cmd.Replace(DongleCommands.AddrPlaceHolder, device.Address);

					dongleCmd.SelectedDevice = device;

					SendCmdToBTDongle(cmd);
				}
			}

			return deviceExist;
		}

		public void ProcessDongleFeedback(byte[] data)
		{
			// One read can carry several dongle replies; each frame is handled separately and
			// takes the lock on its own, so a timeout can run between two frames of one read.
			byte[][] frames = dongleCmd.SeparateFrames(data);
			for (int i = 0; i < frames.Length; i++)
			{
				ProcessDongleFrame(frames[i]);
			}
		}

		/// <summary>
		/// Frames are parsed under lock(this), the same lock Disconnect and the timeout handler
		/// take.
		/// </summary>
		public void ProcessDongleFrame(byte[] data)
		{
			lock (this)
			{
				if (data == null) return;

				// store data in temporary queue
				dongleCmd.Feedback.StoreTemp(data);

				// While a command is at CmdSent, the frame is first matched as its echo; when
				// LastCmd.AcceptedAfterEcho is false the frame is consumed here, and the state
				// handlers below only see later frames.
				if (dongleCmd.Status == DongleCmdStatus.CmdSent)
				{
					switch (dongleCmd.Status)
					{
						case (DongleCmdStatus.CmdSent):
							dongleCmd.CheckCmdEcho();
							break;
					}

					if (dongleCmd.LastCmd.AcceptedAfterEcho == false)
					{
						return;
					}
				}

				// Each successful step resets dongleCmd, moves to the next state and sends that
				// state's command; most failed checks reset and resend LastCmd with no retry
				// limit.
				switch (connectionState)
				{
					case (ConnectionState.BT_ConnectingDongle):
						switch (dongleCmd.Status)
						{
							case (DongleCmdStatus.CmdEchoReceived):
								if (dongleCmd.CheckCmdAccepted())
								{
									// cmd accepted
									// evaluate feedback
									if (dongleCmd.CheckFeedback())
									{
										// feedback was received with last cmd
										dongleCmd.Reset();

										// The reply to LIST matched its expected feedback, so
										// configuration comes next: the PIN is substituted into
										// the authentication command, or authentication is
										// switched off when the PIN is the empty string.
										SetConnectionState(ConnectionState.BT_ConfigureDongle);

										// authentification, use PIN
										if (drv.PortSettings.BluetoothAuthPin == "")
										{
											SendCmdToBTDongle(DongleCommands.AuthentificationOff);
										}
										else
										{
											DongleCommand cmd = DongleCommands.AuthentificationPin;
											cmd.Cmd = cmd.Cmd.Replace(DongleCommands.PinPlaceHolder, drv.PortSettings.BluetoothAuthPin);
											SendCmdToBTDongle(cmd);
										}
										// Overrides the CmdSent status just set by
										// SendCmdToBTDongle, so the next frame skips the generic
										// echo check and reaches the BT_ConfigureDongle handler,
										// which calls CheckCmdEcho itself.
										dongleCmd.Status = DongleCmdStatus.CmdEchoReceived;
									}
									else if (dongleCmd.Feedback.Tmp[0] == "LIST")
									{
										// Tmp[1] is the number of frames still to come; "LIST 2"
										// sets TmpCnt1 to 2, and the next two frames go to the
										// CmdAccepted case. A count of 0 changes nothing here, and
										// Convert.ToInt32 throws on a non-numeric count.
										if (Convert.ToInt32(dongleCmd.Feedback.Tmp[1]) > 0)
										{
											// feedback announced, wait for last feedback
											dongleCmd.TmpCnt1 = Convert.ToInt32(dongleCmd.Feedback.Tmp[1]);
											dongleCmd.TmpCnt2 = 0;
											dongleCmd.Status = DongleCmdStatus.CmdAccepted;
										}
									}
								}
								else
								{
									dongleCmd.Reset();

									SendCmdToBTDongle(dongleCmd.LastCmd);
								}
								break;
							case (DongleCmdStatus.CmdAccepted):
								// With TmpCnt1 = 2, the second frame makes TmpCnt2 = 2 and
								// CloseConnection is sent; once it succeeds,
								// BT_ClosingOldConnection sends LIST again, so connecting starts
								// over.
								dongleCmd.TmpCnt2 = dongleCmd.TmpCnt2 + 1;

								if (dongleCmd.TmpCnt2 == dongleCmd.TmpCnt1)
								{
									SetConnectionState(ConnectionState.BT_ClosingOldConnection);

									dongleCmd.Reset();

									SendCmdToBTDongle(DongleCommands.CloseConnection);
								}
								break;
						}
						break;
					case (ConnectionState.BT_ClosingOldConnection):
						switch (dongleCmd.Status)
						{
							case (DongleCmdStatus.CmdEchoReceived):
								if (dongleCmd.CheckFeedback(dongleCmd.LastCmd.ExpectedFb, 2) == true)
								{
									dongleCmd.Reset();
									SetConnectionState(ConnectionState.BT_ConnectingDongle);
									SendCmdToBTDongle(DongleCommands.List);
								}
								else
								{
									// repeat command
									dongleCmd.Reset();
									SendCmdToBTDongle(dongleCmd.LastCmd);
								}
								break;
						}
						break;
					// Entered from the timeout in BT_ConnectingDongle. SwitchToCmdMode left Status
					// at CmdAccepted, so frames land directly here, and once the expected feedback
					// arrives, connecting restarts with LIST.
					case (ConnectionState.BT_ForceCmdMode):
						switch (dongleCmd.Status)
						{
							case (DongleCmdStatus.CmdAccepted):
								if (dongleCmd.CheckFeedback(dongleCmd.LastCmd.ExpectedFb))
								{
									dongleCmd.Reset(); 
									SetConnectionState(ConnectionState.BT_ConnectingDongle);
									SendCmdToBTDongle(DongleCommands.List);
								}
								break;
						}
						break;
					case (ConnectionState.BT_ConfigureDongle):
						switch (dongleCmd.Status)
						{
							case (DongleCmdStatus.CmdEchoReceived):
								if (dongleCmd.CheckCmdEcho())
								{
									dongleCmd.Reset();

									// The stored address is called directly only if it is
									// non-empty, TryLastDeviceFirst is on and the stored name
									// contains one of the configured id strings; otherwise the
									// device list is cleared and an inquiry starts.
									if ((drv.PortSettings.BluetoothAddress != null) && (drv.PortSettings.BluetoothAddress != "") && tryLastDeviceFirst && CompareBluetoothName(drv.PortSettings.BluetoothName))
									{
										dongleCmd.SelectedDevice = new BluetoothDevice(drv.PortSettings.BluetoothName, drv.PortSettings.BluetoothAddress);
										
										// devices exists, use last address
										SetConnectionState(ConnectionState.BT_CallingDevice);

										DongleCommand cmd = DongleCommands.CallAddress;
										cmd.Cmd = cmd.Cmd.Replace(DongleCommands.AddrPlaceHolder, drv.PortSettings.BluetoothAddress);
										SendCmdToBTDongle(cmd);
									}
									else
									{
										// prepare inquiry
										PrepareInquiry();

										// perform inquiry
										SetConnectionState(ConnectionState.BT_Inquiry);

										SendCmdToBTDongle(DongleCommands.InquiryAddress);
									}
								}
								else
								{
									dongleCmd.Reset();

									SendCmdToBTDongle(dongleCmd.LastCmd);
								}
								break;
						}
						break;
					case (ConnectionState.BT_Inquiry):
						// set default timeout
						dongleCmd.SetCmdTimeout(dongleCmd.LastCmd.Timeout);

						switch (dongleCmd.Status)
						{
							case (DongleCmdStatus.CmdEchoReceived):
								if (dongleCmd.CheckCmdAccepted())
								{
									// INQUIRY_PARTIAL frames may arrive in the same stage as the
									// echo, so they are counted here as well as in ProcessingState
									// 0.
									if (dongleCmd.Feedback.Tmp[0] == DongleCommands.InquiryPartial)
									{
										dongleCmd.TmpCnt1++;
									}
								}
								else
								{
									dongleCmd.Reset();

									SendCmdToBTDongle(dongleCmd.LastCmd);
								}
								break;
							case (DongleCmdStatus.CmdAccepted):
								switch (dongleCmd.ProcessingState)
								{
									// ProcessingState 0 counts partial results in TmpCnt1 until
									// the INQUIRY summary frame. That frame's Tmp[1] should equal
									// the count; a mismatch is only logged, and TmpCnt1 still sets
									// how many address frames to wait for.
									case (0):
										// Before "INQUIRY", several "INQUIRY_PARTIAL" commands and
										// possibly a "SYNTAX ERROR" (weird...) were sent
										if (dongleCmd.Feedback.Tmp[0] == DongleCommands.InquiryPartial)
										{
											dongleCmd.TmpCnt1++;
										}
										else if (dongleCmd.Feedback.Tmp[0] == DongleCommands.Inquiry)
										{
											// "INQUIRY" signals end of feedback
											dongleCmd.ProcessingState = 1;

											if (dongleCmd.TmpCnt1 != Convert.ToInt32(dongleCmd.Feedback.Tmp[1]))
											{
												StdLogFile.LogFile.Log("Inconsistent result of INQUIRY");
											}
										}

										// Runs for every frame in state 0, so the address list and
										// its counter are empty when state 1 begins.
										dongleCmd.BluetoothAddrs.Clear();
										dongleCmd.AddressesProcessed = 0;
										break;
									case (1):
										// Now bluetooth addresses are returned, 
										// they have to be checked for beeing BionicLinks
										if (dongleCmd.Feedback.Tmp[0] == DongleCommands.Inquiry)
										{
											// Each three-field INQUIRY frame is counted in
											// TmpCnt2, and its address is kept only when the hex
											// value in Tmp[2], masked to its low 13 bits, is a
											// configured assigned number. "5A020C" parses to
											// 0x5A020C, and 0x5A020C & 0x1FFF is 0x020C (524);
											// non-hex text makes int.Parse throw.
											string devCoD = "";
											if (dongleCmd.Feedback.Tmp.Length == 3)
											{
												dongleCmd.TmpCnt2++;

												devCoD = dongleCmd.Feedback.Tmp[2];
												int devCoDNum = int.Parse(devCoD, System.Globalization.NumberStyles.HexNumber);
												
												if (CompareBluetoothAssignedNum(devCoDNum & 0x1FFF))
												{
													// right now we dont know, if the device is a bionic link
													// but it COULD be -> we have to get its name to be sure
													dongleCmd.BluetoothAddrs.Add(dongleCmd.Feedback.Tmp[1]);
												}
												else
												{
													// doesnt match, maybe some noname device?
												}
											}
										}

										// all feedback received
										if (dongleCmd.TmpCnt2 == dongleCmd.TmpCnt1)
										{
											// Runs when TmpCnt2 reaches TmpCnt1; if TmpCnt1 is 0,
											// the first frame in state 1 already ends the wait.
											// Names are then fetched one address at a time, with
											// AddressesProcessed as a 1-based count of requests
											// sent, and with no candidate address the inquiry is
											// repeated.
											if (dongleCmd.BluetoothAddrs.Count > 0)
											{
												// get names of all bluetooth devices found
												SetConnectionState(ConnectionState.BT_GetNames);

												dongleCmd.Reset();

												DongleCommand cmd = DongleCommands.GetName;
												cmd.Cmd = cmd.Cmd.Replace(DongleCommands.AddrPlaceHolder, dongleCmd.BluetoothAddrs[0]);
												dongleCmd.AddressesProcessed = 1;

												SendCmdToBTDongle(cmd);
											}
											else
											{
												dongleCmd.Reset();

												// no devices found, inquiry again
												SetConnectionState(ConnectionState.BT_Inquiry);

												SendCmdToBTDongle(DongleCommands.InquiryAddress);
											}
										}
										break;
								}
								break;
						}
						break;
					case (ConnectionState.BT_GetNames):

						// set default timeout
						dongleCmd.SetCmdTimeout(dongleCmd.LastCmd.Timeout);

						switch (dongleCmd.Status)
						{
							case (DongleCmdStatus.CmdEchoReceived):

								// AddressesProcessed - 1 indexes the address whose name was just
								// requested, so the expected feedback names that address.
								string lastAddressParam = dongleCmd.LastCmd.ExpectedFb;
								lastAddressParam = lastAddressParam.Replace(DongleCommands.AddrPlaceHolder, dongleCmd.BluetoothAddrs[dongleCmd.AddressesProcessed - 1]);
                                
								if (dongleCmd.CheckFeedback(lastAddressParam, 2) == true)
								{
									// get name from command result
									string name = "";
									// The name is rebuilt from Tmp[2] onward, trimming quotes and
									// adding a space after each part; the parts ["Foo] and [Bar"]
									// give [Foo Bar ] with a trailing space. CompareBluetoothName
									// matches substrings, so the trailing space does not stop a
									// match.
									for (int i = 2; i < dongleCmd.Feedback.Tmp.Length; i++)
									{
										name = name + dongleCmd.Feedback.Tmp[i];
										name = name.Trim('\"');
										name = name + " ";
									}

									if (CompareBluetoothName(name))
									{
										dongleCmd.BluetoothDevices.Add(new BluetoothDevice(name, dongleCmd.Feedback.Tmp[1]));
									}
								}

								// cancel
								if (cancelRequest)
								{
									SetConnectionState(ConnectionState.BT_CancelGetNames);
									this.Disconnect();
								}
								else
								{
									// collect names of all addresses in list
									if (dongleCmd.AddressesProcessed == dongleCmd.BluetoothAddrs.Count)
									{
										// no bionic links found?
										if (dongleCmd.BluetoothDevices.Count == 0)
										{
											dongleCmd.Reset();

											// no devices found, inquiry again
											SetConnectionState(ConnectionState.BT_Inquiry);

											SendCmdToBTDongle(DongleCommands.InquiryAddress);
										}

										// select appropriate bionic link
										else if ((dongleCmd.BluetoothDevices.Count == 1) && (connectIfOnlyOneDevice))
										{
											dongleCmd.SelectedDevice = dongleCmd.BluetoothDevices[0];
											dongleCmd.Reset();

											// select address and name based on device name
											drv.PortSettings.BluetoothAddress = dongleCmd.SelectedDevice.Address;
											drv.PortSettings.BluetoothName = dongleCmd.SelectedDevice.Name;

											SetConnectionState(ConnectionState.BT_CallingDevice);

											DongleCommand cmd = DongleCommands.CallAddress;
											cmd.Cmd = cmd.Cmd.Replace(DongleCommands.AddrPlaceHolder, dongleCmd.SelectedDevice.Address);

											SendCmdToBTDongle(cmd);
										}
										else // list all devices
										{
											foreach (BluetoothDevice device in dongleCmd.BluetoothDevices)
											{
												availableBluetoothDevices.Add(device);
											}

											// sort list
											availableBluetoothDevices.Sort();

											dongleCmd.Reset();

											// let user choose a device
											SetConnectionState(ConnectionState.BT_SelectDevice);
										}
									}
									else
									{
										dongleCmd.Reset();

										// get next address
										DongleCommand cmd = DongleCommands.GetName;
										dongleCmd.AddressesProcessed++;
										cmd.Cmd = cmd.Cmd.Replace(DongleCommands.AddrPlaceHolder, dongleCmd.BluetoothAddrs[dongleCmd.AddressesProcessed - 1]);
										SendCmdToBTDongle(cmd);
									}
								}
								break;
							// A syntax error during name lookup sends InquiryCancel without
							// changing the state, so the following frames are still handled as
							// BT_GetNames.
							case(DongleCmdStatus.SyntaxError):
								dongleCmd.Reset();

								// end inquiry
								SendCmdToBTDongle(DongleCommands.InquiryCancel);
								break;
						}
						break;
					case (ConnectionState.BT_CancelInquiry):
						switch (dongleCmd.Status)
						{
							case (DongleCmdStatus.CmdEchoReceived):
								// Once the cancel is echoed the dongle is reset;
								// BT_ResettingDongle then calls Disconnect if a cancel was
								// requested, or otherwise starts a fresh inquiry.
								dongleCmd.Reset();

								// ask for bionic links here as well
								// (to be independent from dongles that 
								// give inquiry result without sending 
								// canceling inquiry)
								
								SetConnectionState(ConnectionState.BT_ResettingDongle);
								SendCmdToBTDongle(DongleCommands.Reset);
								break;
							case (DongleCmdStatus.SyntaxError):
								dongleCmd.Reset();

								// try again to end inquiry
								SendCmdToBTDongle(DongleCommands.InquiryCancel);
								break;
						}
						break;
					case (ConnectionState.BT_ResettingDongle):
						switch (dongleCmd.Status)
						{
							case (DongleCmdStatus.CmdEchoReceived):
								if (dongleCmd.CheckFeedback(dongleCmd.LastCmd.ExpectedFb, 1))
								{
									dongleCmd.Reset();
									if (cancelRequest)
									{
										this.Disconnect();
									}
									else
									{
										PrepareInquiry();
										SetConnectionState(ConnectionState.BT_Inquiry);
										SendCmdToBTDongle(DongleCommands.InquiryAddress);
									}
								}
								break;
						}
						break;
					case (ConnectionState.BT_CallingDevice):
						switch (dongleCmd.Status)
						{
							case (DongleCmdStatus.CmdEchoReceived):

								// Acceptance moves handling to ProcessingState 0, which waits for
								// feedback naming the selected address.
								if (dongleCmd.CheckCmdAccepted())
								{
									dongleCmd.Status = DongleCmdStatus.CmdAccepted;
								}
								else
								{
									if (cancelRequest)
									{
										SetConnectionState(ConnectionState.BT_CancelCallDevice);
										this.Disconnect();
									}
									else
									{
										dongleCmd.Reset();

										// try again to connect
										SendCmdToBTDongle(dongleCmd.LastCmd);
									}
								}
								break;
							case (DongleCmdStatus.CmdAccepted):
								switch (dongleCmd.ProcessingState)
								{
									case(0):
									{

										// On a match the address goes into PortSettings,
										// ProcessingState becomes 1 and the timeout is set to
										// 1000; after that, either the BionicLink reply or that
										// timeout counts as connected. On the first miss a fresh
										// inquiry runs once, and after that each miss resends the
										// call.
										string lastAddressParam = dongleCmd.LastCmd.ExpectedFb;
										lastAddressParam = lastAddressParam.Replace(DongleCommands.AddrPlaceHolder, dongleCmd.SelectedDevice.Address);

										// try to connect
										if (dongleCmd.CheckFeedback(lastAddressParam))
										{
											lastDeviceTried = true;

											drv.PortSettings.BluetoothAddress = dongleCmd.SelectedDevice.Address;
											drv.PortSettings.BluetoothName = dongleCmd.SelectedDevice.Name;

											dongleCmd.ProcessingState = 1;

											dongleCmd.SetCmdTimeout(1000);
										}
										else if (cancelRequest)
										{
											SetConnectionState(ConnectionState.BT_CancelCallDevice);
											this.Disconnect();
										}
										else if (lastDeviceTried)
										{
											dongleCmd.Reset();

											// else retry using connect command
											SendCmdToBTDongle(dongleCmd.LastCmd);
										}
										else
										{
											lastDeviceTried = true;
											dongleCmd.Reset();

											// try connecting per inquiry/name search again
											PrepareInquiry();
											SetConnectionState(ConnectionState.BT_Inquiry);
											SendCmdToBTDongle(DongleCommands.InquiryAddress);
										}
									}
									break;
									case(1):
									{
										if (cancelRequest)
										{

											// BT_BluetoothUp and Connecting are set before
											// Disconnect, so Disconnect sees Connecting and, when
											// connecting via the dongle, closes the link through
											// command mode rather than only closing the port.
											SetConnectionState(ConnectionState.BT_BluetoothUp);
											SetConnectionState(ConnectionState.Connecting);

											this.Disconnect();
										}
										else if (dongleCmd.CheckFeedbackFullString(DongleCommands.BionicLink))
										{
											dongleCmd.Reset();

											SetConnectionState(ConnectionState.BT_BluetoothUp);
											SetConnectionState(ConnectionState.Connecting);

											drv.PortSettings.BluetoothAddress = dongleCmd.SelectedDevice.Address;
											drv.PortSettings.BluetoothName = dongleCmd.SelectedDevice.Name;

											drv.InitForDataMode();
										}
									}
									break;
								}
								break;
						}
						break;
					case (ConnectionState.BT_SwitchingToCmdMode):
						switch (dongleCmd.Status)
						{
							case (DongleCmdStatus.CmdAccepted):
								// Command mode confirmed: close the Bluetooth link;
								// BT_ClosingBluetooth then calls Disconnect, which reaches
								// CloseConnection through its last branch.
								if ((dongleCmd.CheckFeedback(dongleCmd.LastCmd.ExpectedFb)))
								{
									dongleCmd.Reset();

									SetConnectionState(ConnectionState.BT_ClosingBluetooth);
									SendCmdToBTDongle(DongleCommands.CloseConnection);
								}
								break;
						}
						break;
					case (ConnectionState.BT_ClosingBluetooth):
						switch (dongleCmd.Status)
						{
							case (DongleCmdStatus.CmdEchoReceived):
								// A failed close is resent with no retry limit; a timeout in this
								// state goes to Disconnect instead.
								if (dongleCmd.CheckFeedback(dongleCmd.LastCmd.ExpectedFb, 2))
								{
									dongleCmd.Reset();

									this.Disconnect();
								}
								else
								{
									// repeat command
									dongleCmd.Reset();
									SendCmdToBTDongle(dongleCmd.LastCmd);
								}
								break;
						}
						break;
					case (ConnectionState.BT_HoldingConnection):
						switch (dongleCmd.Status)
						{
							case (DongleCmdStatus.CmdAccepted):
								if (dongleCmd.CheckFeedbackFullString(dongleCmd.LastCmd.ExpectedFb))
								{
									dongleCmd.Reset();
									SetConnectionState(ConnectionState.BT_SwitchingToDataMode);
									SendCmdToBTDongle(DongleCommands.SwitchToDataMode);
								}
								break;
						}
						break;
					case (ConnectionState.BT_SwitchingToDataMode):
						switch (dongleCmd.Status)
						{
							case (DongleCmdStatus.CmdEchoReceived):
								dongleCmd.Reset();

								SetConnectionState(ConnectionState.BT_BluetoothUp);
								SetConnectionState(ConnectionState.Connecting);

								drv.InitForDataMode();
								break;
						}
						break;

					// These states expect no dongle replies, so their frames are ignored; any
					// other unlisted state is only logged.
					case (ConnectionState.BT_SelectDevice):
					case (ConnectionState.BT_BluetoothUp):
					case (ConnectionState.Connecting):
					case (ConnectionState.Connected):
						break;
					default:
						StdLogFile.LogFile.Log("Invalid state while setting up bluetooth connection");
						break;
				}
			}
		}

		private void PrepareInquiry()
		{
			// Clears the public list, so a device list offered to the user is emptied whenever a
			// new inquiry starts.
			availableBluetoothDevices.Clear();
			dongleCmd.PrepareInquiry();
		}

		/// <summary>
		/// The timeout handler takes lock(this) too, so it does not overlap with
		/// ProcessDongleFrame.
		/// </summary>
		void dongleCmd_CmdTimeoutTick(object sender, EventArgs e)
		{
			lock (this)
			{
				// stop timer
				dongleCmd.ClearCmdTimeout();

				StdLogFile.LogFile.Log(this.connectionState + ": Timeout (Cmd: " + dongleCmd.LastCmd.Cmd + ", State: " + dongleCmd.Status + ", Proc: " + dongleCmd.ProcessingState + ")");

				// The reaction depends on where the command stalled. BT_ConnectingDongle forces
				// command mode and BT_ForceCmdMode restarts with LIST. An inquiry is cancelled, a
				// name lookup restarts the inquiry, the closing steps move on, and any other state
				// resends LastCmd.
				switch (connectionState)
				{
					case (ConnectionState.BT_ConnectingDongle):

						// didnt work, so lets go into cmd mode and try to restart
						// connecting
						SetConnectionState(ConnectionState.BT_ForceCmdMode);
						SwitchToCmdMode();

						break;
					case (ConnectionState.BT_ForceCmdMode):

						SetConnectionState(ConnectionState.BT_ConnectingDongle);
						dongleCmd.Reset();
						SendCmdToBTDongle(DongleCommands.List);

						break;
					case (ConnectionState.BT_CallingDevice):

						// In ProcessingState 1 the call already got its address feedback, so
						// silence until the 1000 timeout is taken as a working link and data mode
						// starts.
						if (dongleCmd.ProcessingState == 1)
						{
							if (cancelRequest)
							{
								SetConnectionState(ConnectionState.BT_BluetoothUp);
								SetConnectionState(ConnectionState.Connecting);

								this.Disconnect();
							}
							else
							{
								// connection was seemingly successfully established
								dongleCmd.Reset();

								SetConnectionState(ConnectionState.BT_BluetoothUp);
								SetConnectionState(ConnectionState.Connecting);
                            
								drv.InitForDataMode();
							}
						}
						else
						{
							// Before the echo (CmdSent, ProcessingState 0) the call is resent; a
							// timeout after the echo or acceptance is ignored, and the state keeps
							// waiting for frames.
							if((dongleCmd.Status == DongleCmdStatus.CmdSent) && (dongleCmd.ProcessingState == 0)) // after CmdAccepted, the timeouts are not to be evaluated anymore
							{
								// retry using connect command
								dongleCmd.Reset();
								SendCmdToBTDongle(dongleCmd.LastCmd);
							}
						}

						break;
					case (ConnectionState.BT_SwitchingToCmdMode):

						dongleCmd.Reset();

						SetConnectionState(ConnectionState.BT_ClosingBluetooth);
						SendCmdToBTDongle(DongleCommands.CloseConnection);
						break;
					case (ConnectionState.BT_ClosingBluetooth):

						dongleCmd.Reset();

						// Closing timed out; Disconnect in BT_ClosingBluetooth goes straight to
						// CloseConnection.
						Disconnect();

						break;
					case (ConnectionState.BT_Inquiry):

						dongleCmd.Reset();

						SetConnectionState(ConnectionState.BT_CancelInquiry);
						SendCmdToBTDongle(DongleCommands.InquiryCancel);

						break;
					case (ConnectionState.BT_GetNames):

						dongleCmd.Reset();

						SetConnectionState(ConnectionState.BT_Inquiry);
						SendCmdToBTDongle(DongleCommands.InquiryAddress);

						break;
					default:

						dongleCmd.Reset();
						SendCmdToBTDongle(dongleCmd.LastCmd);
						break;
				}
			}
		}

		// close serial port
		// prepare flags
		private void CloseConnection()
		{
			// Without the dongle, Disconnecting is announced here; via the dongle, the BT_ states
			// have already reported the teardown.
			if (!connectingViaDongle)
			{
				SetConnectionState(ConnectionState.Disconnecting);
			}

			drv.Stop();

			// Blocks while the caller holds lock(this), so frames and timeouts wait until it
			// returns.
			Misc.WaitBlocking(1000);

			dongleCmd.Reset();
			dongleCmd.SelectedDevice = null;

			//  close and "speak free" next time;
			cancelRequest = false;
			lastDeviceTried = false;
		}

		public virtual void SetConnectionState(ConnectionState newState)
		{
			connectionState = newState;

			StdLogFile.LogFile.Log(connectionState.ToString());
			
			// send event
			if (connectionStateChanged != null)
			{
				connectionStateChanged(this, new ConnectionStateChangedEventArgs(connectionState));
			}

			// Reaching Disconnected closes the log file after the event has been raised.
			if (connectionState == ConnectionState.Disconnected)
			{
				StdLogFile.LogFile.Close();
			}

		}

		public ConnectionState GetConnectionState()
		{
			return ConnectionState;
		}

		public bool IsDongleState()
		{
			bool result = false;

			// Relies on the numeric values of ConnectionState: Disconnected and any member whose
			// value is below BT_ConnectingDongle count as dongle states.
			if (connectionState == ConnectionState.Disconnected || connectionState < ConnectionState.BT_ConnectingDongle)
			{
				result = true;
			}
			return result;
		}

		private bool CompareBluetoothName(string name)
		{
			bool result = false;

			// Substring match against each configured id, stopping at the first hit; an empty id
			// string matches any name because IndexOf("") returns 0, and an empty id list gives
			// false.
			foreach (string id in drv.DeviceSettings.BluetoothIdString)
			{
				if (name.IndexOf(id) != -1)
				{
					result = true;
					break;
				}
			}

			return result;
		}

		private bool CompareBluetoothAssignedNum(int num)
		{
			bool result = false;

			// Exact equality of the masked number against each configured assigned number; an
			// empty list gives false.
			foreach (int assnum in drv.DeviceSettings.BluetoothAssignedNum)
			{
				if (assnum == num)
				{
					result = true;
					break;
				}
			}

			return result;
		}

		public void HandleBluetoothStatusChange(bool dsrStatus)
		{
			// bluetoothUp is the inverse of the argument, so the recall branch below runs when
			// dsrStatus is true; the dsrStatus field is not updated here.
			bluetoothUp = !dsrStatus;

			if (connectingViaDongle)
			{
				StdLogFile.LogFile.Log("DSR = " + dsrStatus.ToString());

				// bluetooth on
				if (bluetoothUp == true)
				{
				}

				// bluetooth off
				else // dsr == false
				{
					switch (connectionState)
					{
						case (ConnectionState.Connecting):
						case (ConnectionState.Connected):
						case (ConnectionState.DeviceLost):

							// A link that was connecting, connected or lost is recalled: command
							// mode, BT_BluetoothDown announced, then BT_CallingDevice with the
							// stored address, following the same call steps as the first
							// connection.
							drv.InitForCmdMode();

							// dsr = false -> bluetooth down
							SetConnectionState(ConnectionState.BT_BluetoothDown);

							// call last address and request feedback
							SetConnectionState(ConnectionState.BT_CallingDevice);

							DongleCommand cmd = DongleCommands.CallAddress;
							cmd.Cmd = cmd.Cmd.Replace(DongleCommands.AddrPlaceHolder, drv.PortSettings.BluetoothAddress);

							dongleCmd.Reset();

							SendCmdToBTDongle(cmd);

							break;
						case (ConnectionState.BT_BluetoothUp):
						case (ConnectionState.NotUsed):
						default:
							break;
					}
				}
			} // if (connectingViaDongle)
		}
	}
}
