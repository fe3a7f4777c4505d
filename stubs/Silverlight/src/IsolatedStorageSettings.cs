// Stand-in for Silverlight's IsolatedStorageSettings (the isolated storage files are linked into
// each app: linked/IsolatedStorage.cs).
using System.Collections.Generic;

namespace System.IO.IsolatedStorage
{
    /// <summary>The application's settings; kept for the process only, as nothing here calls Save.</summary>
    public sealed class IsolatedStorageSettings : Dictionary<string, object>
    {
        static readonly IsolatedStorageSettings _application = new IsolatedStorageSettings();

        public static IsolatedStorageSettings ApplicationSettings { get { return _application; } }
    }
}
