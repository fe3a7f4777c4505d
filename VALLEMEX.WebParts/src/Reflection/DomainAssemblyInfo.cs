namespace VALLEMEX.WebParts.Reflection
{
    using System;
    using System.Reflection;
    using System.Diagnostics;
    using System.Collections.Generic;

    public class DomainAssemblyInfo
    {
        public struct AssemblyInfoPair
        {
            public AssemblyName AssemblyItem;
            public FileVersionInfo AssemblyItemFileVersion;

            public AssemblyInfoPair(AssemblyName assemblyName, FileVersionInfo fileVersionInfo)
            {
                this.AssemblyItem = assemblyName;
                this.AssemblyItemFileVersion = fileVersionInfo;
            }
        }

        public class DomainAssemblyInfoDictionary : System.Collections.Generic.Dictionary<string, AssemblyInfoPair>
        {
            public DomainAssemblyInfoDictionary()
            {
            }

            public DomainAssemblyInfoDictionary(int capacity)
                : base(capacity)
            {
            }
        }

        public DomainAssemblyInfoDictionary SearchAssemblyInfo()
        {
            DomainAssemblyInfoDictionary infoCollection = new DomainAssemblyInfoDictionary(_searchAssemblys.Count);
            Assembly[] runningAssembly = AppDomain.CurrentDomain.GetAssemblies();

            for (int i = 0; i < runningAssembly.Length; i++)
            {
                string foundName = _searchAssemblys.Find(
                    delegate(string assemblyName)
                    { return runningAssembly[i].FullName.Equals(assemblyName) || runningAssembly[i].FullName.StartsWith(assemblyName + ",", StringComparison.Ordinal); });

                if (!string.IsNullOrEmpty(foundName))
                {
                    infoCollection[foundName] = new AssemblyInfoPair(runningAssembly[i].GetName(), System.Diagnostics.FileVersionInfo.GetVersionInfo(runningAssembly[i].Location));
                }
            }

            return infoCollection;
        }

        private List<string> _searchAssemblys;
        public List<string> AssembliesToFind { get { return _searchAssemblys; } }

        public AssemblyName EntryAssemblyInfo
        {
            get
            {
                Assembly entry = Assembly.GetEntryAssembly();
                return entry == null ? null : entry.GetName();
            }
        }

        public FileVersionInfo EntryAssemblyFileVersionInfo
        {
            get
            {
                Assembly entry = Assembly.GetEntryAssembly();
                return entry == null ? null : FileVersionInfo.GetVersionInfo(entry.Location);
            }
        }

        public DomainAssemblyInfo()
        {
            _searchAssemblys = new List<string>();
        }
    }
}
