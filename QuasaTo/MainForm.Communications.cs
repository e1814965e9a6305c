/*
 * Opens, drives and closes a console session with a control processor over TCP/IP, SSH or a serial
 * port, and parses address-book entries into the shared commSettings that OpenCommunications
 * reads. An auto setting tries SSH first and falls back to TCP/IP. OpenCommunications puts
 * whichever transport connects behind one commstream, wraps it in commwr and commrdr, and then
 * sends console commands. The WaitFor helpers read the replies line by line while pumping the UI
 * message loop, so the form stays usable. The loaded program's source file name and compile time
 * are checked against the files on disk before RestartConnection runs, and CloseConnection tears
 * the transport down and raises CommunicationsClosed. The remaining members rebuild a docked
 * window's main menu and save the tool strip layout to the registry.
 */
using System.Windows.Forms;

namespace QuasaTo
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Linq;
	using System.Net;
	using System.Text;
	using System.Threading.Tasks;

	using Renci.SshNet;
	using Renci.SshNet.Common;

	using Telerik.WinControls;
	using Telerik.WinControls.UI;
	using Telerik.WinControls.UI.Docking;

	public partial class MainForm  : Form, IMRUClient
	{
		#region Open Communications

		/// <summary>
		/// Any failure before the writer and reader exist returns with bCommOpen still false. Once
		/// they exist, every failure goes through CloseConnection. The program number stays 0 with
		/// an empty instance suffix unless progcomments finds the file under another number.
		/// </summary>
		private void OpenCommunications()
		{
			bCommOpen = false;
			iProgramNumber = 0;
			sProgramInstance = string.Empty;

			// Create a new connection to the console port on the target processor
			switch (commSettings.type)
			{
				case CommSettings.CommunicationsType.tcpip:

					#region TCPIP

					// A missing address leaves quietly, with nothing opened and no message shown.
					if (commSettings.ip == null)
						return;

					// A port of zero means "use the default" of 41795, as does SSH's default port when
					// an auto link falls back to TCP/IP.
					IPEndPoint endPoint = new System.Net.IPEndPoint(commSettings.ip, commSettings.port == 0 || commSettings.type == CommSettings.CommunicationsType.auto && commSettings.port == 22 ? 41795 : commSettings.port);

					// The status text shows the bare address when the port is 41795, and
					// address:port otherwise.
					string strAddress = endPoint.Port == 41795 ? endPoint.Address.ToString() : endPoint.ToString();

					// Connect to the IP address of the control system
					ssMainInfo.Text = string.Format("Connecting to {0}", strAddress);

					// The socket is created non-blocking for the connect phase and set to blocking
					// once connected, so the NetworkStream reads below wait for data up to their
					// read timeout.
					socket = new System.Net.Sockets.Socket(System.Net.Sockets.AddressFamily.InterNetwork,
														   System.Net.Sockets.SocketType.Stream,
														   System.Net.Sockets.ProtocolType.Tcp) { NoDelay     = true,
																								  ReceiveBufferSize = 32768,
																								  Blocking   = false };

					bool bConnected = false;
					
					using (Connecting connecting = new Connecting())
					{
						connecting.lblConnect.Text = string.Format("Connecting to {0}", strAddress);
						// The dialog is centred horizontally on the main form, 100 pixels below
						// its top edge.
						connecting.Location = Location + new Size((Width - connecting.Width) / 2, 100);
						connecting.Show();

						// There are at most five attempts, and only when retryconnect is set. With
						// retries on and a timeout every time, there are five connects, each
						// followed by a 15-second wait, before the !bConnected message below.
						// Without retries, one timeout ends the loop.
						int nRetry = 5;
						do
						{
							// Get an IAsyncResult
							IAsyncResult asyncResult = socket.BeginConnect(endPoint, null, null);

							// Polling IsCompleted with DoEvents keeps the Cancel button
							// responsive. Either Cancel or bClose disposes the socket and leaves.
							while (!asyncResult.IsCompleted)
							{
								Application.DoEvents();

								// If the user clicks the Cancel button, abort the connection.
								if (bClose || connecting.DialogResult == DialogResult.Cancel)
								{
									ssMainInfo.Text = "Connection aborted by user";

									socket.Dispose();
									socket = null;

									return;
								}
							}

							// Call EndConnect to mark the end of the async operation.
							// This throws exceptions if there were any errors while connecting.
							try
							{
								socket.EndConnect(asyncResult);
							}
							catch (Exception e)
							{
								System.Net.Sockets.SocketException socketException = e as System.Net.Sockets.SocketException;
								// Only a timeout is retried. Any other connect error shows its
								// message and returns at once.
								if (socketException != null && socketException.SocketErrorCode == System.Net.Sockets.SocketError.TimedOut)
								{
									if (commSettings.retryconnect)
									{
										// Waits 15 seconds before the next attempt while still
										// pumping events, so Cancel works during the wait too.
										DateTime dtWait = DateTime.Now;
										do
										{
											Application.DoEvents();

											if (bClose || connecting.DialogResult == DialogResult.Cancel)
											{
												ssMainInfo.Text = "Connection aborted by user";

												socket.Dispose();
												socket = null;

												return;
											}
										}
										while (DateTime.Now < dtWait.AddSeconds(15));
									}
									// In a do-while loop, continue goes to the loop condition.
									// Without retryconnect the loop therefore ends with bConnected
									// false and falls to the generic message below.
									continue;
								}

								MessageBox.Show(this,
								                "Unable to connect: " + e.Message,
								                "Connect",
								                MessageBoxButtons.OK,
								                MessageBoxIcon.Exclamation);

								ssMainInfo.Text = "Unable to connect: " + e.Message;

								socket.Dispose();
								socket = null;

								return;
							}

							bConnected = true;

							connecting.UseWaitCursor = false;
							connecting.Hide();

						} while (!bClose && commSettings.retryconnect && !bConnected && --nRetry != 0);
					}

					if (!bConnected)
					{
						MessageBox.Show(this,
										"Unable to connect to " + strAddress,
										"Connect",
										MessageBoxButtons.OK,
										MessageBoxIcon.Exclamation);

						ssMainInfo.Text = "Unable to connect to " + strAddress;

						socket.Dispose();
						socket = null;

						return;
					}

					// Once we're connected, set the socket to "blocking" mode
					socket.Blocking = true;

					// And create the NetworkStream which will serve as the commstream
					netstream = new System.Net.Sockets.NetworkStream(socket);

					// commstream is the transport-neutral stream that the writer and reader wrap.
					// netstream is kept separately so its ReadTimeout can be set and
					// CloseConnection can close it.
					commstream = netstream;
					ssMainInfo.Text = "Connected to tcpip:" + strAddress;

					#endregion
					break;

				case CommSettings.CommunicationsType.ssh:
				// Auto shares the SSH path. If SSH fails with anything other than a timeout,
				// control jumps to the tcpip case with port 22 read as 41795.
				case CommSettings.CommunicationsType.auto:

					#region SSH

					if (commSettings.ip == null)
						return;

					// A port of 0 means SSH's port 22, and the status text then shows the bare
					// address.
					endPoint = new IPEndPoint(commSettings.ip, commSettings.port == 0 ? 22 : commSettings.port);

					strAddress = endPoint.Port == 22 ? endPoint.Address.ToString() : endPoint.ToString();

					// Connect to the IP address of the control system
					ssMainInfo.Text = string.Format("Connecting to {0}", strAddress);

					bConnected = false;

					using (Connecting connecting = new Connecting())
					{
						connecting.lblConnect.Text = string.Format("Connecting to {0}", strAddress);
						connecting.Location = Location + new Size((Width - connecting.Width) / 2, 100);
						connecting.Show();

						int nRetry = 5;
						do
						{
							try
							{
								// SshClient refuses an empty user name; that is reported like any
								// other failed connect. The 30-second keep-alive holds an idle
								// monitoring session open.
								if (sshClient == null)
									sshClient = new SshClient(commSettings.ip.ToString(), endPoint.Port, commSettings.userName ?? string.Empty, commSettings.password ?? string.Empty) { KeepAliveInterval = TimeSpan.FromSeconds(30) };
								// The client is created only when the field is null, so retries
								// reuse the same SshClient. Connect throws on any failure.
								sshClient.Connect();
							}
							catch (Exception e)
							{
								System.Net.Sockets.SocketException socketException = e as System.Net.Sockets.SocketException;
								if (socketException != null && socketException.SocketErrorCode == System.Net.Sockets.SocketError.TimedOut)
								{
									if (commSettings.retryconnect)
									{
										DateTime dtWait = DateTime.Now;
										do
										{
											Application.DoEvents();

											if (bClose || connecting.DialogResult == DialogResult.Cancel)
											{
												ssMainInfo.Text = "Connection aborted by user";

												sshClient.Dispose();
												sshClient = null;

												return;
											}
										}
										while (DateTime.Now < dtWait.AddSeconds(15));
									}
									continue;
								}

								// The client is discarded before any fallback, so the tcpip path
								// and CloseConnection see no SSH client.
								sshClient?.Dispose();
								sshClient = null;

								// Jumps into the tcpip case, which takes 41795 for SSH's default port.
								if (commSettings.type ==CommSettings.CommunicationsType.auto)
									goto case CommSettings.CommunicationsType.tcpip;

								MessageBox.Show(this,
								                "Unable to connect: " + e.Message,
								                "Connect",
								                MessageBoxButtons.OK,
								                MessageBoxIcon.Exclamation);

								ssMainInfo.Text = "Unable to connect: " + e.Message;

								return;
							}

							bConnected = true;

							connecting.UseWaitCursor = false;
							connecting.Hide();

						} while (!bClose && commSettings.retryconnect && !bConnected && --nRetry != 0);
					}

					if (!bConnected)
					{
						MessageBox.Show(this,
										"Unable to connect to " + strAddress,
										"Connect",
										MessageBoxButtons.OK,
										MessageBoxIcon.Exclamation);

						ssMainInfo.Text = "Unable to connect to " + strAddress;

						sshClient.Dispose();
						sshClient = null;

						return;
					}

					// A "dumb" terminal, 1024 columns by one row (8192 by 8 pixels), with a one-byte
					// buffer, so that the processor sends plain lines.
					sshStream = sshClient.CreateShellStream("dumb", 1024, 1, 8192, 8, 1);

					// The shell stream becomes commstream. No read timeout is set on it further
					// down.
					commstream =  sshStream;
					ssMainInfo.Text = "Connected to ssh:" + strAddress;

					#endregion
					break;

				case CommSettings.CommunicationsType.serial:

					#region RS232

					// A port number of 0 means no serial port is configured, and the method leaves
					// without a message.
					if (commSettings.comport == 0)
						return;

					ssMainInfo.Text = "Connecting to COM" + commSettings.comport;

					// The port name is built from the number, for example COM3. Speed, framing and
					// handshake all come from commSettings.
					serialPort = new System.IO.Ports.SerialPort("COM" + commSettings.comport, commSettings.baudrate, commSettings.parity, commSettings.databits, commSettings.stopbits)
					             {
									 Handshake = commSettings.handshake, ReadBufferSize = 32768
								 };
					try
					{
						serialPort.Open();
					}
					catch (Exception e)
					{
						MessageBox.Show(this,
						                "Unable to connect: " + e.Message,
						                "QuasaTo",
						                MessageBoxButtons.OK,
						                MessageBoxIcon.Exclamation);

						serialPort.Dispose();
						serialPort = null;

						return;
					}

					// RTS is raised only after Open succeeds.
					serialPort.RtsEnable = true;

					// The serial port's BaseStream is used directly as the shared commstream.
					commstream = serialPort.BaseStream;
					ssMainInfo.Text = "Connected to COM" + commSettings.comport;

					#endregion
					break;

				case CommSettings.CommunicationsType.unknown:
					MessageBox.Show(this,
					                "No communications settings have been specified", 
									"QuasaTo", 
									MessageBoxButtons.OK, 
									MessageBoxIcon.Hand);
					return;
			}

			// AutoFlush stays on during the handshake so each command reaches the processor at
			// once. NewLine "\r" makes WriteLine end with a carriage return only. The reader
			// decodes using code page 1252.
			commwr = new LoggingStreamWriter(commstream) { AutoFlush = true, NewLine = "\r" };
			commrdr = new LoggingStreamReader(commstream, Encoding.GetEncoding(1252));
			
			// The flag is set and CommunicationsOpened raised before the handshake. If the
			// handshake fails, CloseConnection clears the flag and raises CommunicationsClosed.
			bCommOpen = true;
			CommunicationsOpened?.Invoke(this, EventArgs.Empty );

			Application.DoEvents();

			// TCP/IP and serial reads time out after 5000 ms. Auto gets a timeout only when it
			// fell back to a NetworkStream, and SSH gets none here.
			switch (commSettings.type)
			{
				case CommSettings.CommunicationsType.tcpip:
					netstream.ReadTimeout = 5000;
					break;

				case CommSettings.CommunicationsType.serial:
					serialPort.ReadTimeout = 5000;
					break;

				case CommSettings.CommunicationsType.auto:
					if (commstream is System.Net.Sockets.NetworkStream)
						netstream.ReadTimeout = 5000;
					break;
			}

			try
			{
				// Sending an empty line and waiting for a blank reply proves the link is talking.
				// Any exception aborts the connect.
				commwr.WriteLine();
				WaitForBlankLine();
			}
			catch (Exception e)
			{
				MessageBox.Show(this,
								"Could not communicate with control system: " + e.Message,
								"QuasaTo",
								MessageBoxButtons.OK,
								MessageBoxIcon.Hand);

				CloseConnection();

				return;
			}

			// Now do some CTP commands
			try
			{
				// Turn echo off so that we don't have to deal with that in the program
				commwr.WriteLine("echo off");

				WaitForBlankLine();

				// Clear all debug signal levels
				commwr.WriteLine("dbgsignal reset");

				WaitForBlankLine();

				// Resets dbgsignal:1 through dbgsignal:10 in turn, waiting for a blank line after
				// each.
				for (int i = 1; i <= 10; i++)
				{
					commwr.WriteLine("dbgsignal:{0} reset", i);

					WaitForBlankLine();
				}

				// Check the time to force the creation of the >> prompt
				commwr.WriteLine("time");
				// The reply is only waited for, with a 5-second limit, and then discarded.
				WaitForResponse("Current Time/Date: ", 5);

				// Check what program is running in the control system
				commwr.WriteLine("progcom");
				// A null response means no matching line arrived within 5 seconds. That is treated
				// the same as no program being loaded.
				string response = WaitForResponse(new[] { "Source File: ", "[No Program Loaded]", "Invalid program number." }, 5);

				if (response == null || response.Contains("[No Program Loaded]"))
				{
					MessageBox.Show(this,
					                "No program is loaded into the control system.",
					                "Connect",
					                MessageBoxButtons.OK,
					                MessageBoxIcon.Hand);

					CloseConnection();

					return;
				}

				// Compares the text from index 14 on, ignoring case, with both nameSMWFile and
				// nameFile. "Invalid program number." short-circuits the OR, so Substring is never
				// called on that line.
				if (response.Contains("Invalid program number.") ||
				    response.Substring(14).ToLower() != nameSMWFile.ToLower() && response.Substring(14).ToLower() != nameFile.ToLower())
				{
					// Search the other program numbers to see if it's loaded there
					for (int i = 2; i < 11; i++)
					{
						// Checks program numbers 2 through 10. The first match sets iProgramNumber
						// and a suffix such as ":3". Numbers the processor rejects are skipped.
						commwr.WriteLine("progcomments:{0}", i);
						response = WaitForResponse(new[] { "Source File: ", "Bad or Incomplete Command (" }, 5);
						if (response == null || response.Contains("Bad or Incomplete Command (")) continue;

						if (response.Substring(14).ToLower() == nameSMWFile.ToLower() || response.Substring(14).ToLower() == nameFile.ToLower())
						{
							iProgramNumber = i;
							sProgramInstance = string.Format(":{0}", iProgramNumber);
							break;
						}
					}

					// A program number of 0 means no slot matched, and only a No answer closes the
					// connection.
					if (iProgramNumber == 0 &&
					    MessageBox.Show(this,
					                    "The program in the control system is different then the file on the disk. Continue?",
					                    "Connect", 
					                    MessageBoxButtons.YesNo, 
					                    MessageBoxIcon.Exclamation) == DialogResult.No)
					{
						CloseConnection();

						return;
					}
				}

				// Now get compile time from control system and compare with source
				response = WaitForResponse("Compiled On: ", 5);

				// The "Compiled On: " line is read from the same progcom reply stream, and the
				// date is parsed from index 13. The check passes when the compile time is later
				// than the sig file's last write minus 2.5 minutes. For a file written at
				// 10:00:00, 09:58:00 passes and 09:57:30 prompts. A compile time later than the
				// file never prompts.
				System.IO.FileInfo fInfo = new System.IO.FileInfo(nameSIGFile);

				DateTime dt;
				// On Yes the connect goes on as when the check passes; only No closes it.
				if (response == null || !DateTime.TryParse(response.Substring(13), out dt))
				{
					if (MessageBox.Show(this,
					                    "Cannot validate that the program in the control system is the same as the file on disk. Continue?",
					                    "Connect", 
					                    MessageBoxButtons.YesNo, 
					                    MessageBoxIcon.Exclamation) == DialogResult.No)
					{
						CloseConnection();

						return;
					}
				}

				else if (dt <= fInfo.LastWriteTime.AddMinutes(-2.5))
				{
					if (MessageBox.Show(this,
					                    "The program in the control system has a different compile date/time then the one on the disk. Continue?",
					                    "Connect", 
					                    MessageBoxButtons.YesNo, 
					                    MessageBoxIcon.Exclamation) == DialogResult.No)
					{
						CloseConnection();

						return;
					}
				}

				// Check the time as the last command to insure synchronization
				commwr.WriteLine("time");
				// Waits for this last reply so no leftover handshake output is in the stream when
				// RestartConnection starts.
				WaitForResponse("Current Time/Date: ", 5);
			}
			catch (Exception e)
			{
				// We can get a "unable to read" error message
				MessageBox.Show(this,
				                "Could not open connection successfully: " + e.Message, 
								"Connect", 
								MessageBoxButtons.OK, 
								MessageBoxIcon.Hand);

				CloseConnection();

				ssMainInfo.Text = "Connection failure";
				return;

			}
			finally
			{
				// Runs on every exit from the try, including the early returns after
				// CloseConnection.
				lvStatus.Update();
			}

			// After the handshake, writes are buffered, and later code must flush commwr itself.
			commwr.AutoFlush = false;

			// This point is reached only after every check has passed or the user chose to
			// continue.
			RestartConnection();
		}

		#endregion


		#region FlushCommStream

		/// <summary>
		/// Reads directly on commstream in 1024-byte chunks and discards them, until Read returns 0
		/// or throws. With a read timeout set, the timeout ends it by throwing, which is why
		/// CloseConnection wraps the TCP/IP call in a catch.
		/// </summary>
		internal void FlushCommStream()
		{
			// Flush any buffered input
			byte[] b = new byte[1024];

			while (commstream.CanRead && commstream.Read(b, 0, 1024) != 0)
			{
				Application.DoEvents();
			}
		}

		#endregion


		#region WaitForReponse

		/// <summary>
		/// Wraps the single marker in an array for the main overload.
		/// </summary>
		internal string WaitForResponse(string response, int timeoutseconds, bool bStripLeadingPeriods = false)
		{
			return WaitForResponse(new [] {response}, timeoutseconds, bStripLeadingPeriods);
		}

		/// <summary>
		/// Sets commrdr's ReadTimeout for the call and restores it in finally. It returns the first
		/// whole line containing any marker (case-sensitive substring match). Non-matching lines
		/// are consumed and lost. It returns null at end of stream or on an IOException.
		/// </summary>
		internal string WaitForResponse(IEnumerable<string> responses, int timeoutseconds, bool bStripLeadingPeriods = false)
		{
			string[] responseArray = responses.ToArray();

			TimeSpan temp = commrdr.ReadTimeout;
			commrdr.ReadTimeout = TimeSpan.FromSeconds(timeoutseconds);
			try
			{
				string line;
				while ((line = GetResponseLine()) != null)
				{
					Application.DoEvents();

					// Stripping happens before matching, and the stripped line is the one
					// returned.
					if (bStripLeadingPeriods) line = line.TrimStart('.');

					// We should only get a null if we time out
					if (responseArray.Any(r => line.Contains(r))) return line;
				}

				// We timed out
				return null;

			}
			catch (System.IO.IOException)
			{
				return null;
			}
			finally
			{
				commrdr.ReadTimeout = temp;
			}
		}

		/// <summary>
		/// Reads lines until count blank lines have been seen; a line holding only whitespace
		/// counts as blank. Non-blank lines in between are discarded. With count 2, the lines "a",
		/// "", "b", "" return true on the fourth. End of stream returns false.
		/// </summary>
		private bool WaitForBlankLine(int count = 1)
		{
			// Serial reads on mono will cause the entire .NET to lock up, so we use an asynchronous read until https://bugzilla.xamarin.com/show_bug.cgi?id=42015 is resolved to get around that.
			// You can simulate this problem with mono by having the Windows PC CTP.EXE go silent when doing a dump or reboot.

			while (true)
			{
				Task<string> task = commrdr.ReadLineAsync();

				while (!task.IsCompleted)
				{
					Application.DoEvents();

					// Waits at most 100 ms at a time between event pumps. The pending read itself
					// is never cancelled.
					task.Wait(100);
				}

				string line = task.Result;

				if (line == null) return false;

				if (line.TrimEnd().Length == 0 && --count == 0) break;
			}
			return true;
		}

		/// <summary>
		/// Consumes lines while the next character is CR or LF. It returns true when some other
		/// character is waiting, and false when Peek reports -1.
		/// </summary>
		internal bool WaitForNonBlankLine()
		{
			while (commrdr.Peek() != -1 && (commrdr.Peek() == '\n' || commrdr.Peek() == '\r'))
			{
				if (commrdr.ReadLine() == null) return false;
			}

			return commrdr.Peek() != -1;
		}

		/// <summary>
		/// Returns false if the stream ends at either step.
		/// </summary>
		internal bool WaitForNextPrompt()
		{
			// Wait for successive lines with just the command prompt (><)
			if (!WaitForBlankLine()) return false;

			return WaitForNonBlankLine();
		}

		/// <summary>
		/// Reads one line using the same pumped asynchronous wait as WaitForBlankLine, then drops
		/// everything up to the first '&gt;'. For example, "A&gt;abc" returns "abc", and
		/// "a&gt;b&gt;c" returns "b&gt;c".
		/// </summary>
		internal string GetResponseLine()
		{
			// Serial reads on mono will cause the entire .NET to lock up, so we use an asynchronous read until https://bugzilla.xamarin.com/show_bug.cgi?id=42015 is resolved to get around that.
			// You can simulate this problem with mono by having the Windows PC CTP.EXE go silent when doing a dump or reboot.

			Task<string> task = commrdr.ReadLineAsync();

			while (!task.IsCompleted)
			{
				Application.DoEvents();

				task.Wait(100);
			}

			string result = task.Result;

			// On a null or blank read, return the line as it is
			if (result == null || result.TrimEnd().Length == 0) return result;

			int idx = result.IndexOf(">");

			// Ignore preceding prompts
			if (idx == -1) return result;

			return result.Substring(idx + 1);
		}
		#endregion


		#region Close Communications

		/// <summary>
		/// Order matters: the transport is flushed and closed first, then the event is raised, then
		/// the writer, reader, commstream and SSH client are disposed. During a reboot, bRebooting
		/// keeps the status text unchanged.
		/// </summary>
		private void CloseConnection()
		{
			if (!bRebooting)
				ssMainInfo.Text = "Closing connection";

			bCommOpen = false;

			switch (commSettings.type)
			{
				case CommSettings.CommunicationsType.tcpip:

					// The flush ends when a read times out, which throws.
					try { FlushCommStream(); } catch (System.IO.IOException) { }

					// netstream is closed here before commstream, which refers to the same stream,
					// is disposed below.
					netstream.Close();
					netstream.Dispose();

					// Shutdown the socket without an exception being generated at the other end in either KM.net or cygwin
					if (socket != null)
					{
						// Shutdown is followed by an asynchronous disconnect. The field is cleared
						// at once, so DisconnectCallback, which receives the socket as state,
						// becomes its only owner.
						socket.Blocking = false;
						socket.Shutdown(System.Net.Sockets.SocketShutdown.Both);

						socket.BeginDisconnect(false, DisconnectCallback, socket);

						socket = null;
					}
					break;


				// An auto link that fell back to TCP/IP has no SSH client.
				case CommSettings.CommunicationsType.auto:
					// An auto link is handled like TCP/IP or SSH depending on whether an SSH
					// client exists.
					if (sshClient == null)
						goto case CommSettings.CommunicationsType.tcpip;
					goto case CommSettings.CommunicationsType.ssh;

				case CommSettings.CommunicationsType.ssh:

					// The shell stream is closed through the writer and commstream below, and the
					// client after them; closed here first, the writer's closing flush threw
					// ObjectDisposedException.
					FlushCommStream();
					break;


				case CommSettings.CommunicationsType.serial:
					// Unread input is dropped before the port is closed, and the field is cleared.
					serialPort.DiscardInBuffer();
					serialPort.Close();
					serialPort.Dispose();

					serialPort = null;
					break;
			}

			// Handlers run with bCommOpen already false, but while commwr and commrdr are still
			// set.
			CommunicationsClosed?.Invoke(this, EventArgs.Empty );

			if (commwr != null)
			{
				commwr.Dispose();
				commwr = null;
			}

			if (commrdr != null)
			{
				commrdr.Dispose();
				commrdr = null;
			}

			if (commstream != null)
			{
				commstream.Dispose();
				commstream = null;
			}

			if (sshClient != null)
			{
				sshClient.Dispose();
				sshClient = null;
			}

			if (!bRebooting)
			{
				ssMainInfo.Text = "Connection closed";
			}

			// Called on every close, after the status text has been updated.
			SetProgressBarValue();
		}

		/// <summary>
		/// Runs when the disconnect completes. It ends the operation and closes the socket passed
		/// in as AsyncState.
		/// </summary>
		private static void DisconnectCallback(IAsyncResult ar)
		{
			System.Net.Sockets.Socket socket = (System.Net.Sockets.Socket)ar.AsyncState;
			socket.EndDisconnect(ar);
			socket.Close();
			socket.Dispose();
		}

		#endregion


		#region Comm Port Menu

		/// <summary>
		/// Expects "rs232 " followed by seven comma fields: port, baud rate, parity letter
		/// (n/o/e/m/s), data bits, stop bits (1/1.5/2), XON/XOFF flag and RTS flag (y/n). For
		/// example, "rs232 1,9600,n,8,1,n,y" gives COM1, 9600 baud, no parity, 8 data bits, one
		/// stop bit and RequestToSend. commSettings is replaced before parsing, but a false return
		/// skips saving.
		/// </summary>
		private bool SetCommForRS232(string name, string addressEntry)
		{
			commSettings = new CommSettings { type = CommSettings.CommunicationsType.serial, addressEntryName = name };

			string[] sValues = addressEntry.Substring(6).Split(',');
			if (sValues.Length != 7) return false;
			if (!int.TryParse(sValues[0], out commSettings.comport)) return false;
			if (!int.TryParse(sValues[1], out commSettings.baudrate)) return false;

			switch (sValues[2])
			{
				case "n": commSettings.parity = System.IO.Ports.Parity.None; break;
				case "o": commSettings.parity = System.IO.Ports.Parity.Odd; break;
				case "e": commSettings.parity = System.IO.Ports.Parity.Even; break;
				case "m": commSettings.parity = System.IO.Ports.Parity.Mark; break;
				case "s": commSettings.parity = System.IO.Ports.Parity.Space; break;

				default: return false;
			}

			if (!int.TryParse(sValues[3], out commSettings.databits)) return false;

			switch (sValues[4])
			{
				case "1": commSettings.stopbits = System.IO.Ports.StopBits.One; break;
				case "1.5": commSettings.stopbits = System.IO.Ports.StopBits.OnePointFive; break;
				case "2": commSettings.stopbits = System.IO.Ports.StopBits.Two; break;

				default: return false;
			}

			// Both flags set to y give RequestToSendXOnXOff, and only the XON/XOFF flag gives
			// XOnXOff.
			if (sValues[5] == "y") commSettings.handshake = System.IO.Ports.Handshake.XOnXOff;
			else if (sValues[5] != "n") return false;

			if (sValues[6] == "y") commSettings.handshake =
				commSettings.handshake == System.IO.Ports.Handshake.XOnXOff ?
				System.IO.Ports.Handshake.RequestToSendXOnXOff :
				System.IO.Ports.Handshake.RequestToSend;
			else if (sValues[6] != "n") return false;

            // Saving and enabling Connect happen only after every field has parsed.
            SaveCommSettings();
            menuConnect.Enabled = true;
			tsbConnect.Enabled = true;

			return true;
		}

		/// <summary>
		/// Splits at the first ';' into the address and optional extras, then dispatches on the
		/// prefix. Only SSH and auto use the extras, and an unknown prefix returns false.
		/// </summary>
		private bool SetCommFromAddressBook(KeyValuePair<string, string> kvpEntry)
		{
			string addressEntry = kvpEntry.Value;
			string addressExtra = null;

			int idx = addressEntry.IndexOf(';');
			if (idx != -1)
			{
				addressExtra = addressEntry.Substring(idx + 1);
				addressEntry = addressEntry.Substring(0, idx);
			}

			if (addressEntry.StartsWith("rs232 ")) return SetCommForRS232(kvpEntry.Key, addressEntry);

			if (addressEntry.StartsWith("tcp ")) return SetCommForTCPIP(kvpEntry.Key, addressEntry);

			if (addressEntry.StartsWith("ssh ")) return SetCommForSSH(kvpEntry.Key, addressEntry, addressExtra);

			return addressEntry.StartsWith("auto ") && SetCommForAuto(kvpEntry.Key, addressEntry, addressExtra);
		}

		/// <summary>
		/// Expects "tcp address[,port]" and defaults the port to 41795. Fields after the port are
		/// ignored, and retries are always switched on.
		/// </summary>
		private bool SetCommForTCPIP(string name, string addressEntry)
		{
			commSettings = new CommSettings { type = CommSettings.CommunicationsType.tcpip, addressEntryName = name };

			string[] sValues = addressEntry.Substring(4).Split(',');

			if (!IPAddress.TryParse(sValues[0], out commSettings.ip)) return false;
			if (sValues.Length == 1)
				commSettings.port = 41795;
			else if (!int.TryParse(sValues[1], out commSettings.port)) return false;

			commSettings.retryconnect = true;

			SaveCommSettings();
			menuConnect.Enabled = true;
			tsbConnect.Enabled = true;

			return true;
		}

		/// <summary>
		/// Expects "ssh address[,port]", defaulting the port to 22, with extras such as "username
		/// u,password p". Each extra is split at spaces: the first word is the key and the second
		/// is the value. Unknown keys are ignored.
		/// </summary>
		private bool SetCommForSSH(string name, string addressEntry, string addressExtra)
		{
			commSettings = new CommSettings { type = CommSettings.CommunicationsType.ssh, addressEntryName = name };

			string[] sValues = addressEntry.Substring(4).Split(',');

			if (!IPAddress.TryParse(sValues[0], out commSettings.ip)) return false;
			if (sValues.Length == 1)
				commSettings.port = 22;
			else if (!int.TryParse(sValues[1], out commSettings.port)) return false;

			if (addressExtra != null)
			{
				sValues = addressExtra.Split(',');

				foreach (string sValue in sValues)
				{
					string[] sParts = sValue.Split(' ');

					switch (sParts[0])
					{
						case "username": commSettings.userName = sParts[1]; break;
						case "password": commSettings.password = sParts[1]; break;
					}
				}
			}
            commSettings.retryconnect = true;

            SaveCommSettings();
			menuConnect.Enabled = true;
			tsbConnect.Enabled = true;

			return true;
		}

		/// <summary>
		/// Parses the same layout as SetCommForSSH after the five-character "auto " prefix, and
		/// stores the type as auto.
		/// </summary>
		private bool SetCommForAuto(string name, string addressEntry, string addressExtra)
		{
			commSettings = new CommSettings { type = CommSettings.CommunicationsType.auto, addressEntryName = name };

			string[] sValues = addressEntry.Substring(5).Split(',');

			if (!IPAddress.TryParse(sValues[0], out commSettings.ip)) return false;
			if (sValues.Length == 1)
				commSettings.port = 22;
			else if (!int.TryParse(sValues[1], out commSettings.port)) return false;

			if (addressExtra != null)
			{
				sValues = addressExtra.Split(',');

				foreach (string sValue in sValues)
				{
					string[] sParts = sValue.Split(' ');

					switch (sParts[0])
					{
						case "username": commSettings.userName = sParts[1]; break;
						case "password": commSettings.password = sParts[1]; break;
					}
				}
			}

			commSettings.retryconnect = true;

			SaveCommSettings();
			menuConnect.Enabled = true;
			tsbConnect.Enabled = true;

			return true;
		}

		/// <summary>
		/// Creates the Communications subkey once, then always writes Method and Name, plus the
		/// values for the current type. The IP is written bare when the port is 0 or that type's
		/// default (22 for SSH and auto, 41795 for TCP/IP), and as address:port otherwise. A null
		/// user name or password is written as an empty string.
		/// </summary>
		internal void SaveCommSettings()
		{
			if (regCommKey == null)
			{
				regCommKey = regKey.CreateSubKey("Communications");
			}

			regCommKey.SetValue("Method", converterCommType.ConvertToString(commSettings.type));
			regCommKey.SetValue("Name", commSettings.addressEntryName);
			switch (commSettings.type)
			{
				case CommSettings.CommunicationsType.serial:
					regCommKey.SetValue("ComPort", commSettings.comport);
					regCommKey.SetValue("BaudRate", commSettings.baudrate);
					regCommKey.SetValue("DataBits", commSettings.databits);
					regCommKey.SetValue("StopBits", converterStopBits.ConvertToString(commSettings.stopbits));
					regCommKey.SetValue("Parity", converterParity.ConvertToString(commSettings.parity));
					regCommKey.SetValue("Handshake", converterHandshake.ConvertToString(commSettings.handshake));
					break;
				case CommSettings.CommunicationsType.auto:
					regCommKey.SetValue("IP", commSettings.port == 0 || commSettings.port == 22 ? commSettings.ip.ToString() : string.Format("{0}:{1}", commSettings.ip, commSettings.port));
					regCommKey.SetValue("RetryConnect", commSettings.retryconnect);
					regCommKey.SetValue("UserName", commSettings.userName ?? string.Empty);
					regCommKey.SetValue("Password", commSettings.password ?? string.Empty);
					break;
				case CommSettings.CommunicationsType.ssh:
					regCommKey.SetValue("IP", commSettings.port == 0 || commSettings.port == 22 ? commSettings.ip.ToString() : string.Format("{0}:{1}", commSettings.ip, commSettings.port));
					regCommKey.SetValue("RetryConnect", commSettings.retryconnect);
					regCommKey.SetValue("UserName", commSettings.userName ?? string.Empty);
					regCommKey.SetValue("Password", commSettings.password ?? string.Empty);
					break;
				case CommSettings.CommunicationsType.tcpip:
					regCommKey.SetValue("IP", commSettings.port == 0 || commSettings.port == 41795 ? commSettings.ip.ToString() : string.Format("{0}:{1}", commSettings.ip, commSettings.port));
					regCommKey.SetValue("RetryConnect", commSettings.retryconnect);
					break;
			}
		}

		/// <summary>
		/// Cancel leaves everything unchanged. Otherwise the caption is refreshed, the settings are
		/// saved, and Connect is enabled only when a sig file is loaded and no link is open.
		/// </summary>
		private void menuPort_Click(object sender, EventArgs e)
		{
			using (Port_Settings frm = new Port_Settings(this))
			{
				if (frm.ShowDialog() == DialogResult.Cancel) return;
			}

			SetCaption();

			// Write the new comm settings back to the registry
            SaveCommSettings();

			// Enable/Disable Connect menuitem and button based on the existance of a program ... 
			menuConnect.Enabled = nameSIGFile != null && !bCommOpen;
			tsbConnect.Enabled = menuConnect.Enabled;
		}

		#endregion


		#region Misc Functions


		/// <summary>
		/// Copies a docked tool window's floating menu into its main-menu item, replacing what was
		/// there. The groups come from floatmenuorder when it is non-empty, and otherwise from the
		/// float strip's items in order. Windows whose Tag lacks either menu are left untouched.
		/// </summary>
		private void BuildMainMenu(DockWindow d)
		{
			ToolWindowMenuInfo twmi = (ToolWindowMenuInfo) d.Tag;
			if (twmi.mainmenuitem == null || twmi.floatmenustrip == null) return;

			ToolStripItemCollection tsic = twmi.mainmenuitem.DropDownItems;
			tsic.Clear();

			if (twmi.floatmenuorder == null || twmi.floatmenuorder.Length == 0)
			{
				foreach (ToolStripMenuItem tsmi in twmi.floatmenustrip.Items)
				{
					AddMenuItems(tsic, tsmi);
				}
			}
			else
			{
				Array.ForEach(twmi.floatmenuorder, tsmi => AddMenuItems(tsic, tsmi));
			}

		}

		/// <summary>
		/// Adds a separator before every group except the first. Menu items are wrapped in
		/// MyToolStripMenuItem, separators are copied, and other item kinds are skipped.
		/// </summary>
		private static void AddMenuItems(ToolStripItemCollection tsic, ToolStripMenuItem tsmi)
		{
			if (tsic.Count != 0)
				tsic.Add(new ToolStripSeparator());

			foreach (ToolStripItem tsi in tsmi.DropDownItems)
			{
				if (tsi is ToolStripMenuItem item)
				{
					tsic.Add(new MyToolStripMenuItem(item));
				}
				else if (tsi is ToolStripSeparator)
				{
					tsic.Add(new ToolStripSeparator());
				}
			}
		}



		/// <summary>
		/// Rebuilds the Tools subkey from scratch; the false argument means a missing key does not
		/// throw. Each non-empty row is stored as Row0, Row1 and so on, as
		/// "name:location|name:location" using converterPoint.
		/// </summary>
		private void SaveToolStripSettings()
		{
			regKey.DeleteSubKey("Tools", false);
			MyRegistryKey regToolKey = regKey.CreateSubKey("Tools");
			int row = 0;
			for (int i = 0; i < tspMain.Rows.Length; i++)
			{
				// Mono's ToolStripPanel keeps a row whose strips have all left it; the rows are
				// numbered without a gap, since reading stops at the first missing one.
				if (tspMain.Rows[i].Controls.Length == 0)
					continue;

				StringBuilder sb = new StringBuilder();

				Array.ForEach(tspMain.Rows[i].Controls, tsp => sb.AppendFormat("{0}:{1}|", tsp.Name, converterPoint.ConvertToString(tsp.Location)));
				// Drops the trailing '|'.
				sb.Length--;

				// row only advances for rows that were written, so the saved numbering has no
				// gaps.
				regToolKey.SetValue("Row" + row++, sb.ToString());
			}
			regToolKey.Close();
		}

		#endregion
	}
}
