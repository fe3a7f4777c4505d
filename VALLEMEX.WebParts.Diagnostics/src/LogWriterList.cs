using System;
using System.Collections.Generic;
using VALLEMEX.WebParts.Diagnostics.LogWriters;

namespace VALLEMEX.WebParts.Diagnostics
{
    /// <summary>
    /// Provides the list to hold the list of LogWriterBase objects
    /// </summary>
    [Serializable]
    public class LogWriterList : List<LogWriters.LogWriterBase>
    {
        #region c'tor, d'tor
        public LogWriterList() : base() {	}

        /// <summary>
        /// Copies the writers through List&lt;T&gt;, without the AllowMultipleInstances check done
        /// in Add.
        /// </summary>
        public LogWriterList(IEnumerable<LogWriters.LogWriterBase> writers) : base(writers) { }

        public LogWriterList(LogWriters.LogWriterBase writer)
        {
            Add(writer);
        }

        #endregion c'tor, d'tor

        /// <summary>
        /// Adds a log writer object to the collection
        /// </summary>
        /// <param name="writer">LogWriterBase. Can be overriden to create custom log agents</param>
        public new void Add(LogWriterBase writer)
        {
            // Keeps at most one writer per exact runtime type, and a duplicate is dropped
            // silently. Because Add is hidden with "new", calls made through List<T> or IList skip
            // this check.
            if (!writer.AllowMultipleInstances)
            {
                if (!Exists(item => (item.GetType() == writer.GetType())))
                {
                    // Add the unique member if not already exists
                    base.Add(writer);
                }
            }
            else
            {
                base.Add(writer);
            }
        }
    }
}
