using System.Collections.Generic;
using System.IO;

namespace QuasaTo
{
	/// <summary>
	/// Writer side of LoggingStreamReader: each line written is also added to the optional log.
	/// </summary>
	class LoggingStreamWriter : StreamWriter
	{
		private readonly IList<ConsoleLog> m_log;

		public LoggingStreamWriter(Stream stream, IList<ConsoleLog> log = null) : base(stream, System.Text.Encoding.ASCII)
		{
			m_log = log;
		}

		public override void WriteLine(string value)
		{
			base.WriteLine(value);
			m_log?.Add(new ConsoleLog(false, value));
		}
	}
}
