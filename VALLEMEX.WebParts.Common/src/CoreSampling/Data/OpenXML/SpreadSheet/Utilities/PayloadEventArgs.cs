/*
 * Event arguments carrying one value of type T, set only at construction.
 */
using System;

namespace VALLEMEX.CoreSampling.Data.OpenXML.SpreadSheet.Utilities
{
    public class PayloadEventArgs<T> : EventArgs
    {
        public T Payload { get; private set; }

        public PayloadEventArgs(T payload)
        {
            Payload = payload;
        }
    }
}
