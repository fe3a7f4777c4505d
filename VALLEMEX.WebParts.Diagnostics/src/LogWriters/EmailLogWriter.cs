/*
 * Sends each log message by email to a fixed relay host. Only recipients in a single accepted
 * domain are kept from the addresses passed to the constructor.
 */
namespace VALLEMEX.WebParts.Diagnostics.LogWriters
{
	using System;
	using System.Net.Mail;
	using System.Text;

	[Serializable]
	public class EmailLogWriter : LogWriterBase
	{
		private string _sendTo = string.Empty;

		public EmailLogWriter(params string[] emails)
		{
            StringBuilder build = new StringBuilder();
            foreach (string s in emails)
            {
                if (string.CompareOrdinal(s.Split('@')[1], "corp.example") == 0)
                {
                    if (build.Length > 0)
                        build.Append(',');
                    build.Append(s);
                }
            } 
            SendTo = build.ToString();
        }


		protected string SendTo
		{
			get { return _sendTo; }
			set { _sendTo = value; }
		}

		internal override bool AllowMultipleInstances
		{
			get { return false; }
		}

		internal override void MakeMessage(Message msg)
		{
			// Builds a line of timestamp, level, source and text. It has no thread name, unlike
			// the file writer's format.
			string fullMessage = string.Format("{0} {1} : {2} > {3}", msg.DateTime.ToString("ddd yyyy/MM/dd HH:mm:ss.fffff"), msg.LogLevel.ToString(), msg.Source, msg.LogMessage);
			this.Write(msg.LogLevel, fullMessage);
		}

		protected override void Write(LogLevel level, string message)
		{
			// When no address passed the domain filter, SendTo is empty and nothing is sent.
			if (!string.IsNullOrEmpty(SendTo))
			{
				string body = string.Format("{0} recieved:\n{1}", level.ToString(), message);
				string subject = string.Format("{0} recieved", level.ToString());
				MailMessage emailMessage = new MailMessage("LoggingProvider@corp.example", SendTo, subject, body);
				// A new SmtpClient is created for every message, and Send blocks until the relay
				// accepts or throws.
				SmtpClient send = new SmtpClient("smtprelay.corp.example");
				send.Send(emailMessage);
			}
		}

		#region IDisposable Implementation

		/// <summary>
		/// empty dispose method
		/// </summary>
		public override void Dispose()
		{

		}
		#endregion //IDisposable Implementation
	}
}
