/*
 * Exercises the diagnostics logging against real sinks: text and rolling files in fresh temp
 * folders, Mono's file-backed event log, a local SMTP debugging server, and a mapped app.config. A
 * LogDictionary maps each level flag to its writers. A LogProvider built over it receives
 * messages, and the files are read only after the provider is disposed, so the tests count on
 * disposal having written every accepted entry. The later tests add a running-level mask from
 * configuration and a token that guards shutdown.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using VALLEMEX.WebParts.Diagnostics;
using VALLEMEX.WebParts.Diagnostics.Configuration;
using VALLEMEX.WebParts.Diagnostics.LogWriters;
using VALLEMEX.WebParts.Diagnostics.LogWriters.FileLogWriters.RollingFile;
using VALLEMEX.WebParts.Diagnostics.LogWriters.FileLogWriters.TextFile;
using Xunit;

namespace VALLEMEX.WebParts.Diagnostics.Tests
{
    public class LogProviderTests
    {
        /// <summary>
        /// Each call gives a new uniquely named folder, so tests never see each other's files;
        /// nothing is deleted afterwards.
        /// </summary>
        private static string NewFolder()
        {
            string folder = Path.Combine( Path.GetTempPath(), "diag-" + Guid.NewGuid().ToString( "N" ) );
            Directory.CreateDirectory( folder );
            return folder;
        }

        private static string[] Lines( string path )
        {
            return File.ReadAllLines( path );
        }

        [Fact]
        public void TextFileWriterGetsRegisteredLevelsInTheWritersFormat()
        {
            string folder = NewFolder();
            var writer = new TextFileLogWriter( new TextFileConfiguration( "Test", "text.log", folder ) );
            using( var logger = new LogProvider( new LogDictionary( LogLevel.Info | LogLevel.Error | LogLevel.Fatal, writer ) ) )
            {
                logger.LogMessage( LogLevel.Info, "first" );
                // Warn has no writer in this dictionary, so nothing is written for it.
                logger.LogMessage( LogLevel.Warn, "not registered" );
                // A combined flag still writes once, through the Error writer, which is why three
                // lines come out of four calls.
                logger.LogMessage( LogLevel.Error | LogLevel.Warn, "source", "second" );
                logger.LogMessage( LogLevel.Fatal, "third" );
            }

            string[] lines = Lines( Path.Combine( folder, "text.log" ) );
            Assert.Equal( 3, lines.Length );
            // The line is: three word characters, the date as yyyy/MM/dd, the time with five
            // fractional digits, then the level, the source and the message. Without a source, the
            // source is VALLEMEX.
            Assert.Matches( @"^\w{3} \d{4}/\d\d/\d\d \d\d:\d\d:\d\d\.\d{5} Info : VALLEMEX > first( - \[.*\])?$", lines[ 0 ] );
            Assert.Contains( " Error : source > second", lines[ 1 ] );
            Assert.Contains( " Fatal : VALLEMEX > third", lines[ 2 ] );
        }

        [Fact]
        public void LevelRules()
        {
            // A threshold holds its level and every lower one.
            Assert.Equal( LogLevel.Fatal | LogLevel.Error | LogLevel.Warn, LogLevelThreshold.Warn );
            // 63 sets the six lowest flag bits, so the Debug threshold holds six levels.
            Assert.Equal( (LogLevel)63, LogLevelThreshold.Debug );

            // A mask registers the writers under each level; one writer of a type per level.
            var first = new TextFileLogWriter( new TextFileConfiguration( "Test", "a.log", NewFolder() ) );
            var second = new TextFileLogWriter( new TextFileConfiguration( "Test", "b.log", NewFolder() ) );
            var logs = new LogDictionary( LogLevel.Fatal | LogLevel.Debug, first );
            // A second TextFileLogWriter under Debug is not kept, leaving one writer there.
            logs[ LogLevel.Debug ].Add( second );
            Assert.Equal( new[] { LogLevel.Fatal, LogLevel.Debug }, logs.Keys.OrderBy( l => l ).ToArray() );
            Assert.Single( logs[ LogLevel.Debug ] );

            // A mismatched conversion gives the default value.
            Assert.Equal( 0, ConvertType.FromObject<int>( "7" ) );
            Assert.Equal( LogLevel.Warn, ConvertType.FromObject<LogLevel>( 4 ) );
        }

        [Fact]
        public void RollingFileRollsOnSizeAndOnTimeAndKeepsTheNewestCopies()
        {
            string folder = NewFolder();
            var bySize = new RollingFileLogWriter( new RollingFileConfiguration( "Test", "size.log", folder ) );
            string line = new string( 'x', 10000 );
            // One writer for all 110 lines of 10,000 characters, that is 1,100,000 characters plus
            // line prefixes, more than the 1,048,576-byte limit. So exactly one roll happens: the
            // rolled copy holds at least 1 MiB and the rest stays under it.
            using( var logger = new LogProvider( new LogDictionary( LogLevel.Info, bySize ) ) )
            {
                for( int i = 0; i < 110; i++ )
                    logger.LogMessage( LogLevel.Info, line );
            }
            // Rolled copies are named zzz, then the base name, a dash and a suffix, and live
            // beside the current file.
            string[] rolled = Directory.GetFiles( folder, "zzzsize-*.log" );
            Assert.Single( rolled );
            Assert.True( new FileInfo( rolled[ 0 ] ).Length >= 1048576 );
            Assert.True( new FileInfo( Path.Combine( folder, "size.log" ) ).Length < 1048576 );

            // The 1 ms interval with 50 ms sleeps puts every new provider past the interval.
            // Keeping 2 copies leaves entry 4 in time.log and entries 3 and 2 in the copies, while
            // entries 0 and 1 are gone.
            var config = new RollingFileConfiguration( "Test", "time.log", folder ) { FileTimeElapsedRollInterval = TimeSpan.FromMilliseconds( 1 ), LogsToKeepOnDisk = 2 };
            var byTime = new RollingFileLogWriter( config );
            for( int i = 0; i < 5; i++ )
            {
                // The same writer object serves five providers in turn.
                using( var logger = new LogProvider( new LogDictionary( LogLevel.Info, byTime ) ) )
                    logger.LogMessage( LogLevel.Info, "entry " + i );
                Thread.Sleep( 50 );
            }
            string[] kept = Directory.GetFiles( folder, "zzztime-*.log" );
            Assert.Equal( 2, kept.Length );
            Assert.Contains( "entry 4", File.ReadAllText( Path.Combine( folder, "time.log" ) ) );
            string older = string.Join( "", kept.Select( File.ReadAllText ) );
            Assert.Contains( "entry 3", older );
            Assert.Contains( "entry 2", older );
        }

        /// <summary>
        /// Throws on every write, so the provider's handling of a failed writer can be observed.
        /// </summary>
        private class FailingWriter : LogWriterBase
        {
            protected override void Write( LogLevel level, string message )
            {
                throw new IOException( "disk gone" );
            }

            public override void Dispose() { }
        }

        [Fact]
        public void EventLogGetsEntriesAndTheFailuresOfOtherWriters()
        {
            string eventLog = Environment.GetEnvironmentVariable( "MONO_EVENTLOG_TYPE" );
            // With MONO_EVENTLOG_TYPE as local:<folder>, Mono's EventLog stores entries as files
            // under that folder. An existing setting is kept, and the Application log is then a
            // subfolder.
            if( string.IsNullOrEmpty( eventLog ) )
                Environment.SetEnvironmentVariable( "MONO_EVENTLOG_TYPE", eventLog = "local:" + NewFolder() );
            string folder = Path.Combine( eventLog.Substring( "local:".Length ), "Application" );
            // A fresh GUID in each message means entries left by earlier runs cannot satisfy the
            // asserts.
            string marker = Guid.NewGuid().ToString();

            var logs = new LogDictionary( LogLevel.Fatal, new EventLogWriter() );
            logs.Add( LogLevel.Error, new FailingWriter() );
            using( var logger = new LogProvider( logs ) )
            {
                logger.LogMessage( LogLevel.Fatal, "fatal " + marker );
                logger.LogMessage( LogLevel.Error, "lost " + marker );
            }

            string entries = string.Join( "\n", Directory.GetFiles( folder ).Select( File.ReadAllText ) );
            Assert.Contains( "fatal " + marker, entries );
            // The Error writer's failure is reported through the event log: first the failure
            // notice, then the exception message, then the lost message itself.
            Assert.Matches( "Original log write failed\\.[\\s\\S]*disk gone[\\s\\S]*lost " + marker, entries );
        }

        [Fact]
        public void EmailReachesTheRelayForTheKeptDomainOnly()
        {
            // Python's smtpd DebuggingServer prints each mail it receives to stdout; -u makes that
            // output unbuffered so the lines arrive as they are printed.
            var server = Process.Start( new ProcessStartInfo( "python3", "-u -W ignore -m smtpd -n -c DebuggingServer 127.0.0.1:25" )
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            } );
            var received = new System.Text.StringBuilder();
            // OutputDataReceived runs on another thread, hence the lock while appending.
            server.OutputDataReceived += ( s, e ) => { lock( received ) received.AppendLine( e.Data ); };
            server.BeginOutputReadLine();
            try
            {
                // A one-second pause lets the server start listening before the mail is sent.
                Thread.Sleep( 1000 );
                // Two recipients are given; the asserts show that only the corp.example address is
                // mailed, and that the sender uses that domain as well.
                using( var logger = new LogProvider( new LogDictionary( LogLevel.Error, new EmailLogWriter( "ops@corp.example", "ops@other.example" ) ) ) )
                    logger.LogMessage( LogLevel.Error, "mail body" );

                // Polls for up to 50 × 100 ms = 5 s, until the server prints the end of a message.
                for( int i = 0; i < 50 && !received.ToString().Contains( "END MESSAGE" ); i++ )
                    Thread.Sleep( 100 );
                string mail = received.ToString();
                Assert.Contains( "To: ops@corp.example", mail );
                Assert.DoesNotContain( "other.example", mail );
                Assert.Contains( "From: LoggingProvider@corp.example", mail );
                Assert.Matches( @"\d\d:\d\d:\d\d\.\d{5} Error : VALLEMEX > mail body", mail );
            }
            finally
            {
                // The kill sits in finally, so the server is stopped even when an assert fails.
                server.Kill();
            }
        }

        [Fact]
        public void ConfigurationSectionSetsTheSettingsAndMasksLevels()
        {
            string folder = NewFolder();
            string file = Path.Combine( folder, "app.config" );
            // Registers SettingsHandler as the DiagnosticsConfiguration section; the level list is
            // written as comma-separated flag names.
            File.WriteAllText( file,
                "<configuration><configSections><section name=\"DiagnosticsConfiguration\" type=\"" + typeof( SettingsHandler ).AssemblyQualifiedName + "\" /></configSections>" +
                "<DiagnosticsConfiguration RunningLogLevel=\"Fatal, Error, Warn, Info\" SleepInterval=\"123\" DequeueThreadShutdownWaitTime=\"4567\" /></configuration>" );
            var config = ConfigurationManager.OpenMappedExeConfiguration( new ExeConfigurationFileMap { ExeConfigFilename = file }, ConfigurationUserLevel.None );
            var handler = (SettingsHandler)config.GetSection( "DiagnosticsConfiguration" );

            Assert.Equal( LogLevel.Fatal | LogLevel.Error | LogLevel.Warn | LogLevel.Info, handler.RunningLogLevel );
            Assert.Equal( 123, handler.SleepInterval );
            Assert.Equal( 4567, handler.DequeueThreadShutdownWaitTime );

            var writer = new TextFileLogWriter( new TextFileConfiguration( "Test", "masked.log", folder ) );
            // Debug has a writer, but the configured running level leaves Debug out, so only the
            // Info message reaches the file.
            using( var logger = new LogProvider( new LogDictionary( LogLevel.Info | LogLevel.Debug, writer ), handler ) )
            {
                logger.LogMessage( LogLevel.Debug, "masked" );
                logger.LogMessage( LogLevel.Info, "kept" );
            }
            string text = File.ReadAllText( Path.Combine( folder, "masked.log" ) );
            Assert.Contains( "kept", text );
            Assert.DoesNotContain( "masked", text );
        }

        [Fact]
        public void SecureInitializationAllowsOnlyShutdownWithTheToken()
        {
            string folder = NewFolder();
            var writer = new TextFileLogWriter( new TextFileConfiguration( "Test", "secure.log", folder ) );
            var logger = new LogProvider( new LogDictionary( LogLevel.Info, writer ) );
            Guid token, second;
            Assert.True( logger.EnableSecureInitialization( out token ) );
            Assert.NotEqual( Guid.Empty, token );
            // The second call still returns true but hands out Guid.Empty, so only the first
            // caller gets the token.
            Assert.True( logger.EnableSecureInitialization( out second ) );
            Assert.Equal( Guid.Empty, second );

            logger.LogMessage( LogLevel.Info, "before shutdown" );
            // While secure initialization is on, Dispose throws and a Shutdown with the wrong GUID
            // is ignored, so logging goes on until the real token is given.
            Assert.Throws<MethodAccessException>( () => logger.Dispose() );
            logger.Shutdown( Guid.NewGuid() );
            logger.LogMessage( LogLevel.Info, "still running" );
            logger.Shutdown( token );

            string text = File.ReadAllText( Path.Combine( folder, "secure.log" ) );
            Assert.Contains( "before shutdown", text );
            Assert.Contains( "still running", text );
        }
    }
}
