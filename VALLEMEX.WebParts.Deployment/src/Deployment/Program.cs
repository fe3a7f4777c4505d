/*
 * Console tool that redeploys a SharePoint feature across the local farm, or prints help or a
 * machine request key, depending on its arguments. With no arguments, Main runs DeployWebParts,
 * which first deactivates the feature on every site collection of every content web application
 * and remembers the sites where that succeeded. It then removes the farm feature definition,
 * installs the assembly into the GAC, copies feature, XAP and ZIP files into the SharePoint hive,
 * resets IIS and adds the definition back. Only the remembered sites then get the SafeControl
 * web.config entry and the feature reactivated, followed by a second IIS reset. Every step logs
 * through one lazily built rolling-file logger, which Main shuts down in its finally block.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.EnterpriseServices.Internal;
using System.IO;
using System.Linq;
using VALLEMEX.WebParts.Diagnostics;
using VALLEMEX.WebParts.Diagnostics.LogWriters.FileLogWriters.RollingFile;
using Microsoft.SharePoint;
using Microsoft.SharePoint.Administration;

namespace VALLEMEX.WebParts.Deployment
{
    class Program
    {
        #region Static Fields
        /// <summary>
        /// Feature identifier shared by site deactivation, farm uninstall, farm install and site
        /// activation, so all four steps act on the same feature.
        /// </summary>
        private static readonly Guid _featureId = new Guid("78e89f24-a089-4ffd-bc63-47fc0dda464a");
        /// <summary>
        /// Strong name used in both the XPath Name and the XML Value of the web.config
        /// modification, so the node being checked and the node being written describe the same
        /// assembly.
        /// </summary>
        private const string         _assemblyStrongName = "VALLEMEX.WebParts, Version=1.0.0.0, Culture=neutral, PublicKeyToken=bd047026684f76b4";
        private const string         _namespace          = "VALLEMEX.WebParts";
        /// <summary>
        /// Backing field for Logger, null until the first access builds it.
        /// </summary>
        private static LogProvider   _logger;
        #endregion
        #region Static Properties
        /// <summary>
        /// Builds the logger on first use: one rolling-file writer placed in the directory of the
        /// running executable, shared by all five levels.
        /// </summary>
        private static LogProvider Logger
        {
            get
            {
                if( _logger == null )
                {
                    var configuration = new LogDictionary();
                    var list          = new LogWriterList();
                    var log           = new RollingFileLogWriter( 
                        new RollingFileConfiguration( 
                            "VALLEMEX.WebParts.Deployment", 
                            "WebPartsDeployment.log", 
                            Path.GetDirectoryName(
                                System.Reflection.Assembly.GetExecutingAssembly().Location
                            )
                        ) 
                        {
                            // Retention of 20 files and a roll interval of one hour (1 h, 0 min, 0
                            // s) are passed to the writer.
                            LogsToKeepOnDisk = 20,
                            FileTimeElapsedRollInterval = new TimeSpan( 1, 0, 0 )
                        }
                    );

                    list.Add( log );

                    // The same writer list is registered for every level, so Info, Fatal, Error,
                    // Debug and Warn entries all go to one file.
                    configuration.Add( LogLevel.Info,  list );
                    configuration.Add( LogLevel.Fatal, list );
                    configuration.Add( LogLevel.Error, list );
                    configuration.Add( LogLevel.Debug, list );
                    configuration.Add( LogLevel.Warn,  list );

                    _logger = new LogProvider( configuration );
                }

                return _logger;
            }
        }
        #endregion
        #region Class Methods      
        /// <summary>
        /// Any argument at all suppresses deployment, and arguments are handled in order, so "/help
        /// /viewrequestkey" prints the help and then the key. Exceptions from any path are logged
        /// rather than rethrown, and the logger is shut down before the key-press pause.
        /// </summary>
        private static void Main( string[] args )
        {            
            Console.Title = "VALLEMEX Global WebParts Deployment Tool, © 2011 VALLEMEX Global, Inc.";

            try
            {
                if( args.Length > 0 )
                {
                    // Matching is case-insensitive through ToLower, and an unrecognized argument
                    // prints the assist message without stopping the later arguments.
                    foreach( string arg in args )
                        switch( arg.ToLower() )
                        {
                            case "/viewrequestkey":

                                ViewRequestKey();

                            break;

                            case "/?":
                            case "/help":

                                ShowHelp();

                            break;

                            default:

                                ShowAssist();

                            break;
                        }
                }
                else
                    DeployWebParts();
            }
            catch( Exception ex )
            {
                // The Error entry holds the summary and the Info entry holds the full exception
                // text, both in the same file.
                Logger.LogMessage( LogLevel.Error, "An uncaught exception occured during VALLEMEX.WebParts deployment." );
                Logger.LogMessage( LogLevel.Info, string.Format( "Exception Stack Trace: \r\n{0}", ex.ToString() ) );
            }
            finally
            {
                // Runs even after a failure; if nothing was logged earlier, reading Logger builds
                // the logger here just so it can be shut down.
                Logger.Shutdown( Guid.Empty );
            }

            Console.WriteLine();
            Console.WriteLine( "Press any key to exit." );
            // Waits for a key so the console window stays open after the run.
            Console.ReadKey();
        }

        private static void ShowAssist()
        {
            Console.WriteLine( "Unknown argument specified. Please use /? or /help for usage assistance." );
        }

        /// <summary>
        /// Logs the request key and prints it; FingerPrint.Value caches the key after the first
        /// call, so both reads return the same string.
        /// </summary>
        private static void ViewRequestKey()
        {
            Logger.LogMessage( LogLevel.Debug, "VALLEMEX WebParts Request Key." );
            Logger.LogMessage( LogLevel.Debug, Common.Security.FingerPrint.Value() );
            Console.WriteLine( Common.Security.FingerPrint.Value() );
        }
        
        private static void ShowHelp()
        {
            Logger.LogMessage( LogLevel.Debug, "Help message was displayed." );

            Console.WriteLine( "Starts a new instance of the VALLEMEX Global WebParts Deployment Tool" );
            Console.WriteLine( "DEPLOYWEBPARTS [/viewrequestkey]" );
            Console.WriteLine( "/viewrequestkey      Displays the licensing request key" );
            Console.WriteLine();
            Console.WriteLine( "If no arguments are passed, the deployment tool" );
            Console.WriteLine( "will deploy the SharePoint WebParts to all" );
            Console.WriteLine( "SharePoint Applications on the local SharePoint" );
            Console.WriteLine( "Server Farm." );
        }

        /// <summary>
        /// Deactivation runs first, while the feature definition is still on the farm, and only
        /// sites where it did not throw are reactivated later, so site collections where removal
        /// failed are left alone.
        /// </summary>
        private static void DeployWebParts()
        {
            Logger.LogMessage( LogLevel.Debug, "Begin VALLEMEX.WebParts Deployment" );

            var applications = SPWebService.ContentService.WebApplications;

            Logger.LogMessage( LogLevel.Info, string.Format( "Found {0} WebApplications", applications.Count ) );

            var sites = new List<SPSite>();

            Logger.LogMessage( LogLevel.Info, string.Format( "Found {0} Web Applications", applications.Count ) );

            // Each site collection of every web application is tried, and the successful ones are
            // kept in sites.
            foreach( var application in applications )
            {
                var sitecollection = application.Sites;

                Logger.LogMessage( LogLevel.Info, 
                                   string.Format( "Found {0} Sites in the current web application {1}.", 
                                                  sitecollection.Count, 
                                                  application.Name ) );                

                // SPSite objects added to sites are used again after the loop for the web.config
                // and activation steps, so they stay open here.
                foreach( SPSite site in sitecollection )
                    if( TryDeactivateFeature( site ) )
                        sites.Add( site );

            }

            // Order matters: the definition is removed before the new files land, the assembly and
            // files are copied, IIS is reset, and only then is the definition added back.
            UninstallFeature();
            DeployAssembly();
            DeployFeatureFiles();
            DeployXapFiles();
            ResetIIS();
            InstallFeature();

            // ModifyWebConfig is called once per remembered site, so a web application with
            // several remembered sites is passed in more than once.
            foreach( var site in sites )
            {
                ModifyWebConfig( site.WebApplication );
                ActivateFeature( site );
            }

            ResetIIS();

            Logger.LogMessage( LogLevel.Debug, "Ending VALLEMEX.WebParts Deployment" );
        }

        /// <summary>
        /// Returns false without touching the gallery when Features.Remove throws, and the console
        /// message reports that case as the feature not being active. On success, gallery items in
        /// the group "VALLEMEX Web Parts" are deleted and true is returned.
        /// </summary>
        private static bool TryDeactivateFeature( SPSite site )
        {
            try
            {
                Logger.LogMessage( LogLevel.Debug,                                   
                                   string.Format( "Attempting to deactivate feature in {0}", site.Url ) );
                
                // The second argument forces the removal.
                site.Features.Remove( _featureId, true );
            }
            catch( Exception ex )
            {
                Logger.LogMessage( LogLevel.Fatal, 
                                   string.Format( "Attempting to deactivate feature in {0} failed.", site.Url ) );
                
                Logger.LogMessage( LogLevel.Info, 
                                   string.Format( "Exception Stack Trace: \r\n{0}", ex.ToString() ) );

                Console.WriteLine( string.Format( "VALLEMEX.WebParts feature was not activated on {0}. Skipping...", site.Url ) );

                return false;
            }

            Logger.LogMessage( LogLevel.Debug, 
                               string.Format( "Deactivating feature on {0}", site.Url ) );

            Console.WriteLine( string.Format( "Deactivating feature on {0}.", site.Url ) );

            // The opened web is disposed by the using block; the gallery list is looked up by its
            // title.
            using( var web = site.OpenWeb() )
            {
                var list     = web.Lists[ "Web Part Gallery" ];

                // Walks from the last index down, so deleting an item does not shift the positions
                // of items still to be visited; with ItemCount 3, indices 2, 1 and 0 are read in
                // that order.
                for( int i = list.ItemCount - 1; i >= 0; i-- )
                {
                    var item = list.Items[ i ];
                    
                    // Only an exact "VALLEMEX Web Parts" group match is deleted. Items with no
                    // Group value are skipped.
                    if( item[ "Group" ] != null && item[ "Group" ].ToString() == "VALLEMEX Web Parts" )
                    {
                        Logger.LogMessage( LogLevel.Info, 
                                           string.Format( "Deleting VALLEMEX Web Part {0} from the Web Part Gallery in {1}", item.Title, web.Url ) );

                        item.Delete();
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Removes the feature definition from the farm with force; an exception is logged and
        /// swallowed, so the deployment carries on to the file copies.
        /// </summary>
        private static void UninstallFeature()
        {
            var farm = SPWebService.ContentService.Farm;

            Console.WriteLine( string.Format( "Uninstalling feature on farm {0}", farm.Name ) );

            try
            {
                Logger.LogMessage( LogLevel.Debug, 
                                   string.Format( "Attempting to uninstall feature {0} on farm {1}", _featureId, farm.Name ) );

                farm.FeatureDefinitions.Remove( _featureId, true );
            }
            catch( Exception ex )
            {
                Logger.LogMessage( LogLevel.Fatal, 
                                   string.Format( "Attempting to uninstall feature {0} on farm {1} failed.", _featureId, farm.Name ) );

                Logger.LogMessage( LogLevel.Info, 
                                   string.Format( "Exception Stack Trace: \r\n{0}", ex.ToString() ) );
            }
        }
        
        /// <summary>
        /// The source path is derived from the working directory. For a working directory of
        /// C:\src\Tool\bin\Debug, the last segment "\Debug" is kept, three parents up is C:\src,
        /// and the source becomes C:\src\VALLEMEX.WebParts\bin\Debug\VALLEMEX.WebParts.dll.
        /// </summary>
        private static void DeployAssembly()
        {
            Console.WriteLine( "Deploying assembly..." );

            var directory  = new DirectoryInfo( Directory.GetCurrentDirectory() );
            var path       = directory.FullName.Substring( directory.FullName.LastIndexOf( '\\' ) );
            var source     = Path.Combine( directory.Parent.Parent.Parent.FullName, 
                                           string.Format( "VALLEMEX.WebParts\\bin{0}\\VALLEMEX.WebParts.dll", path ) );
            // GacInstall from System.EnterpriseServices.Internal is given the full path built
            // above.
            var publish    = new Publish();

            publish.GacInstall( source );

            Logger.LogMessage( LogLevel.Debug, 
                               string.Format( "Installed assembly {0} into the global assembly cache.", source ) );
        }

        /// <summary>
        /// Copies the whole tree under the project's "12" folder, found three parents above the
        /// working directory, into the hive root. The 14 hive is chosen when its TEMPLATE folder
        /// exists and the 12 hive otherwise.
        /// </summary>
        private static void DeployFeatureFiles()
        {
            Console.WriteLine( "Deploying feature files..." );

            Logger.LogMessage( LogLevel.Debug, "Deploying feature files..." );

            var directory = new DirectoryInfo( Directory.GetCurrentDirectory() );
            var source    = directory.Parent.Parent.Parent.FullName + "\\VALLEMEX.WebParts\\12";
            var version   = Directory.Exists( "C:\\Program Files\\Common Files\\Microsoft Shared\\web server extensions\\14\\TEMPLATE" ) ? "14" : "12";

            CopyDirectory( source, string.Format( "C:\\Program Files\\Common Files\\Microsoft Shared\\web server extensions\\{0}", version ) );
        }

        /// <summary>
        /// Searches every .xap file and then every .zip file below the folder three levels above
        /// the working directory. Only files whose containing folder ends with the working
        /// directory's last segment are copied into the LAYOUTS subfolder named in target, under
        /// the detected hive.
        /// </summary>
        private static void DeployXapFiles()
        {
            Console.WriteLine( "Deploying XAP files..." );

            Logger.LogMessage( LogLevel.Debug, "Deploying XAP files..." );

            var version   = Directory.Exists( "C:\\Program Files\\Common Files\\Microsoft Shared\\web server extensions\\14\\TEMPLATE" ) ? "14" : "12";
            var target    = string.Format( "C:\\Program Files\\Common Files\\Microsoft Shared\\web server extensions\\{0}\\TEMPLATE\\LAYOUTS\\VALLEMEX", version );
            var directory = new DirectoryInfo( Directory.GetCurrentDirectory() );
            // Keeps the leading backslash and lowercases it, for example "\debug" for a working
            // directory ending in bin\Debug, to match the lowercase comparison in CopyFiles.
            var folder    = directory.FullName.Substring( directory.FullName.LastIndexOf( '\\' ) ).ToLower();
            var source    = directory.Parent.Parent.Parent.FullName;
            var files     = Directory.GetFiles( source, "*.xap", SearchOption.AllDirectories );
            
            CopyFiles( target, folder, files );

            files = Directory.GetFiles( source, "*.zip", SearchOption.AllDirectories );

            CopyFiles( target, folder, files );
        }

        /// <summary>
        /// A file qualifies when its lowercased directory ends with folder. For example,
        /// ...\App\bin\Debug ends with "\debug" and is copied, while ...\App\bin\MyDebug does not
        /// end with "\debug" and is skipped. Only the file name is kept, so two matches with the
        /// same name overwrite each other and the later one wins.
        /// </summary>
        private static void CopyFiles( string destinationPath, string folder, string[] files )
        {
            foreach( var source in files )
            {
                if( Path.GetDirectoryName( source ).ToLower().EndsWith( folder ) )
                {
                    var destination = Path.Combine( destinationPath, Path.GetFileName( source ) );

                    // The read-only flag is cleared first because File.Copy with overwrite throws
                    // on a read-only destination.
                    if( File.Exists( destination ) )
                    {
                        var file = new FileInfo( destination );

                        file.IsReadOnly = false;
                    }

                    File.Copy( source, destination, true );

                    Logger.LogMessage( LogLevel.Debug, 
                                   string.Format( "Copied file {0} to {1}", source, destination ) );
                }
            }
        }

        /// <summary>
        /// Builds an EnsureChildNode entry that adds one SafeControl element, covering every type
        /// of the namespace through TypeName '*', under configuration/SharePoint/SafeControls. Name
        /// is the XPath that identifies the node and Value is the XML that is inserted.
        /// </summary>
        private static void ModifyWebConfig( SPWebApplication application )
        {            
            var entry        = new SPWebConfigModification();

            entry.Path       = "configuration/SharePoint/SafeControls";
            entry.Name       = string.Format( "SafeControl[@Assembly='{0}'][@Namespace='{1}'][@TypeName='*'][@Safe='True']", _assemblyStrongName, _namespace );
            // Owner tags the entry so modifications made by this tool can be told apart in the web
            // application's collection.
            entry.Owner      = "VALLEMEX.WebParts.Deployment";
            entry.Sequence   = 0;
            entry.Type       = SPWebConfigModification.SPWebConfigModificationType.EnsureChildNode;
            entry.Value      = string.Format( "<SafeControl Assembly='{0}' Namespace='{1}' TypeName='*' Safe='True' />", _assemblyStrongName, _namespace );

            // The entry is added to the collection and persisted with Update, then the persisted
            // modifications are written out to web.config.
            if( !application.WebConfigModifications.Contains( entry ) )
            {
                Console.WriteLine( "Modifying web.config..." );

                application.WebConfigModifications.Add( entry );
                application.Update();
                application.WebService.ApplyWebConfigModifications();

                Logger.LogMessage( LogLevel.Debug, 
                                   string.Format( "Modified web.config entry in SharePoint application {0} with {1}", 
                                                  application.Name, 
                                                  entry.Value ) );
            }
            else
            {
                Console.WriteLine( string.Format( "web.config entry in SharePoint application {0} did not need entry modification.", application.Name ) );

                Logger.LogMessage( LogLevel.Debug, 
                                   string.Format( "web.config entry in SharePoint application {0} already contained entry {1}",
                                                  application.Name, 
                                                  entry.Value ) );
            }
        }

        /// <summary>
        /// Runs iisreset.exe from a fixed system32 path in a hidden window and blocks until it
        /// exits; the exit code is not read.
        /// </summary>
        private static void ResetIIS()
        {
            Console.WriteLine( "Resetting IIS..." );

            Logger.LogMessage( LogLevel.Debug, "Begin IIS Reset" );

            var info   = new ProcessStartInfo();
            info.FileName    = @"C:\windows\system32\iisreset.exe";
            info.WindowStyle = ProcessWindowStyle.Hidden;
            Process.Start( info ).WaitForExit();

            Logger.LogMessage( LogLevel.Debug, "Completed IIS Reset" );
        }

        /// <summary>
        /// Registers feature.xml at a path relative to the hive's FEATURES folder under the fixed
        /// id, with force, and then saves the farm.
        /// </summary>
        private static void InstallFeature()
        {
            Console.WriteLine( "Installing feature..." );

            Logger.LogMessage( LogLevel.Debug, "Installing feature..." );

            var farm  = SPWebService.ContentService.Farm;

            farm.FeatureDefinitions.Add( @"VALLEMEX-WebParts\feature.xml", _featureId, true );
            farm.Update();

            Logger.LogMessage( LogLevel.Debug, 
                               string.Format( "Installed feature {0} into farm {1}", _featureId, farm.Name ) );
        }

        /// <summary>
        /// Adds the feature to the site collection with force. Exceptions are not caught here, so
        /// they reach Main's handler and end the remaining activations and the final IIS reset.
        /// </summary>
        private static void ActivateFeature( SPSite site )
        {
            Console.WriteLine( string.Format( "Activating feature on {0}", site.Url ) );

            Logger.LogMessage( LogLevel.Debug, 
                               string.Format( "Activating feature on {0}", site.Url ) );
                

            site.Features.Add( _featureId, true );
        }
        
        /// <summary>
        /// Recursively mirrors sourcePath into destinationPath. It creates the destination when
        /// absent, copies each file with overwrite after clearing any read-only flag, then recurses
        /// into each subfolder under the same name. Files already in the destination that are not
        /// in the source stay in place.
        /// </summary>
        private static void CopyDirectory( string sourcePath, string destinationPath )
        {
            if( !Directory.Exists( destinationPath ) )
            {
                Directory.CreateDirectory( destinationPath );

                Logger.LogMessage( LogLevel.Debug, 
                                   string.Format( "Path did not exist. Created path {0}", destinationPath ) );
            }

            foreach( var source in Directory.GetFiles( sourcePath ) )
            {
                var destination = Path.Combine( destinationPath, Path.GetFileName( source ) );
                
                if( File.Exists( destination ) )
                {
                    var file = new FileInfo( destination );

                    file.IsReadOnly = false;
                }

                File.Copy( source, destination, true );

                Logger.LogMessage( LogLevel.Debug, 
                                   string.Format( "Copied file {0} to {1}", source, destination ) );
            }

            foreach( var directory in Directory.GetDirectories( sourcePath ) )
            {
                var destination = Path.Combine( destinationPath, Path.GetFileName( directory ) );

                CopyDirectory( directory, destination );
            }
        }
        #endregion
    }
}
