/*
 * Reads console lines either from an SSH.NET ShellStream or from any other stream, bounds each
 * read by ReadTimeout or waits without limit, and appends every line read, or "<timeout>" for a
 * null result, to an optional shared ConsoleLog list. For a ShellStream, Peek reads one byte ahead
 * into peekChar, and both ReadLine variants consume it either as the first character of the line
 * or as part of a CR/LF pair. For other streams, the base StreamReader is used, with the stream's
 * own ReadTimeout swapped for the duration of the read and then restored.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Threading;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace QuasaTo
{
	/// <summary>
	/// One logged console line: whether it was input, its text, and the local time it was created.
	/// </summary>
	public class ConsoleLog
	{
		public bool isInput;
		public string line;
		public DateTime timestamp;

		public ConsoleLog()
		{
			// Both constructors pass through here, so every entry is stamped at creation.
			timestamp = DateTime.Now;
		}

		public ConsoleLog(bool isInput, string line) : this()
		{
			this.isInput = isInput;
			this.line = line;
		}
	}

	class LoggingStreamReader : StreamReader
	{
		private const char eofChar = '\uffff';
		private readonly IList<ConsoleLog> m_log;

		public TimeSpan ReadTimeout = TimeSpan.FromSeconds(5);

		/// <summary>
		/// Holds at most one byte read ahead from the ShellStream; eofChar means nothing is held.
		/// </summary>
		private char peekChar = eofChar;

		public LoggingStreamReader(Stream stream, IList<ConsoleLog> log = null) : base(stream, System.Text.Encoding.ASCII)
		{
			m_log = log;
		}

		public LoggingStreamReader(Stream stream, Encoding encoding, IList<ConsoleLog> log = null) : base(stream, encoding)
		{
			m_log = log;
		}

		public override int Peek()
		{
			var shellstream = BaseStream as Renci.SshNet.ShellStream;
			if (shellstream != null)
			{
				if (peekChar != eofChar)
					return peekChar;
				// Polls every 100 ms while pumping UI messages, until data arrives or ReadTimeout
				// runs out; with the default 5 s that is at most 50 sleeps.
				for (var spinner = ReadTimeout; !shellstream.DataAvailable && spinner > TimeSpan.Zero; spinner -= TimeSpan.FromMilliseconds(100))
				{
					Application.DoEvents();
					Thread.Sleep(100);
				}
				if (!shellstream.DataAvailable)
					return eofChar;
				// The byte is cast straight to char rather than decoded with the reader's
				// encoding.
				peekChar = (char)shellstream.ReadByte();
				return peekChar;
			}
			return base.Peek();
		}

		public override string ReadLine()
		{
			string s;
			var shellstream = BaseStream as Renci.SshNet.ShellStream;
			if (shellstream != null)
			{
				if (Peek() == eofChar)
					s = null;
				else if (peekChar == '\r')
				{
					// A held CR ends an empty line: an LF right after it is swallowed, and any
					// other byte stays held as the next line's first character.
					if (shellstream.DataAvailable)
					{
						peekChar = (char) shellstream.ReadByte();
						if (peekChar == '\n')
							peekChar = eofChar;
					}
					else
						peekChar = eofChar;
					s = string.Empty;
				}
				else
				{
					s = shellstream.ReadLine(ReadTimeout);
					if (s != null)
					{
						// The held peek character is the first character of the line and is put
						// back in front of it, unless it is the line feed of a CR that came alone.
						s = (peekChar == '\n' ? string.Empty : peekChar.ToString()) + s;
						peekChar = eofChar;
					}
				}
			}
			else
			{
				// Restored after the read so the stream's own timeout setting is left as it was.
				int oldval = 0;
				if (BaseStream.CanTimeout)
				{
					oldval = BaseStream.ReadTimeout;
					BaseStream.ReadTimeout = (int) ReadTimeout.TotalMilliseconds;
				}
				// A read that fails with IOException, such as a stream timeout, is returned as
				// null.
				try { s = base.ReadLine(); } catch (IOException) { s = null; }
				if (BaseStream.CanTimeout)
					BaseStream.ReadTimeout = oldval;
			}
			if (m_log != null)
				m_log.Add(new ConsoleLog(true, s ?? "<timeout>"));
			return s;
		}

		public string ReadLineNoTimeout(bool debug = true)
		{
			string s;
			var shellstream = BaseStream as Renci.SshNet.ShellStream;
			if (shellstream != null)
			{
				// Peek gives up after ReadTimeout, so it is asked again until a character comes.
				while (Peek() == eofChar) { }
				if (peekChar == '\r')
				{
					if (shellstream.DataAvailable)
					{
						peekChar = (char)shellstream.ReadByte();
						if (peekChar == '\n')
							peekChar = eofChar;
					}
					else
						peekChar = eofChar;
					s = string.Empty;
				}
				else
				{
					// Same handling as ReadLine, but the rest of the line is awaited without a
					// time limit.
					s = shellstream.ReadLine(Timeout.InfiniteTimeSpan);
					if (s != null)
					{
						s = (peekChar == '\n' ? string.Empty : peekChar.ToString()) + s;
						peekChar = eofChar;
					}
				}
			}
			else
			{
				int oldval = 0;
				if (BaseStream.CanTimeout)
				{
					oldval = BaseStream.ReadTimeout;
					BaseStream.ReadTimeout = Timeout.Infinite;
				}
				try { s = base.ReadLine(); }
				catch (IOException) { s = null; }
				if (BaseStream.CanTimeout)
					BaseStream.ReadTimeout = oldval;
			}
			if (m_log != null)
				m_log.Add(new ConsoleLog(true, s ?? "<timeout>"));
			return s;
		}

		public Task<string> ReadLineAsyncNoTimeout(bool debug = true)
		{
			// Runs the blocking read on the thread pool; a TaskCanceledException becomes a null
			// result.
			return Task.Run(() =>
			{
				try { return ReadLineNoTimeout(debug); }
				catch (TaskCanceledException) { return null; }
			});
		}
	}
}
