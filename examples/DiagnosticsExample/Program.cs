/*
 * Sets up a LogDictionary that routes each level flag to its writers, so one message can reach
 * several writers: Fatal goes to both the rolling file and the event log. It sends one message per
 * level through a LogProvider and then prints every file found in the log folder.
 */
using System;
using System.IO;
using VALLEMEX.WebParts.Diagnostics;
using VALLEMEX.WebParts.Diagnostics.LogWriters;
using VALLEMEX.WebParts.Diagnostics.LogWriters.FileLogWriters.RollingFile;
using VALLEMEX.WebParts.Diagnostics.LogWriters.FileLogWriters.TextFile;

namespace DiagnosticsExample
{
    /// <summary>
    /// Usage: DiagnosticsExample.exe &lt;log folder&gt; [recipient ...]. Writes Info and Warn to a text
    /// file, Error and Fatal to a rolling file, Fatal to the event log and Error by e-mail.
    /// </summary>
    class Program
    {
        static void Main( string[] args )
        {
            // A relative folder, including the default "logs", resolves against the current
            // directory.
            string folder = args.Length > 0 ? args[0] : "logs";
            var logs = new LogDictionary();
            logs.Add( LogLevel.Info | LogLevel.Warn | LogLevel.Debug, new TextFileLogWriter( new TextFileConfiguration( "Example", "example.log", folder ) ) );
            logs.Add( LogLevel.Error | LogLevel.Fatal, new RollingFileLogWriter( new RollingFileConfiguration( "Example", "rolling.log", folder ) { LogsToKeepOnDisk = 3 } ) );
            logs.Add( LogLevel.Fatal, new EventLogWriter() );
            // The e-mail writer is added only with a second argument, which is split on ';' into
            // its recipients.
            if( args.Length > 1 )
                logs.Add( LogLevel.Error, new EmailLogWriter( args[ 1 ].Split( ';' ) ) );

            // The folder is read only after this block ends and the provider has been disposed.
            using( var logger = new LogProvider( logs ) )
            {
                logger.LogMessage( LogLevel.Info, "Example started." );
                logger.LogMessage( LogLevel.Debug, "Debug is masked out by RunningLogLevel." );
                logger.LogMessage( LogLevel.Warn, "A warning." );
                logger.LogMessage( LogLevel.Error, "An error." );
                logger.LogMessage( LogLevel.Fatal, "A fatal message." );
            }

            // Lists every file in the folder, whichever run wrote it.
            foreach( string file in Directory.GetFiles( folder ) )
            {
                Console.WriteLine( "== " + Path.GetFileName( file ) );
                Console.Write( File.ReadAllText( file ) );
            }
        }
    }
}
