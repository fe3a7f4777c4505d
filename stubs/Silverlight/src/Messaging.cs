// Stand-in for Silverlight's System.Windows.Messaging (local messaging between plug-ins): the event
// arguments the code's handlers take. The stand-in has no other plug-in to talk to.
using System;

namespace System.Windows.Messaging
{
    public sealed class MessageReceivedEventArgs : EventArgs
    {
        public string Message { get; internal set; }
        public string Response { get; set; }
    }

    public sealed class SendCompletedEventArgs : EventArgs
    {
        public string Response { get; internal set; }
    }
}
