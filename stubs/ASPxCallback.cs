// Stand-in for DevExpress's ASPx callback arguments: only the members that this library's callers use.
using System;

namespace DevExpress.Web.ASPxCallback
{
    public class CallbackEventArgs : EventArgs
    {
        public CallbackEventArgs(string parameter)
        {
            this.Parameter = parameter;
        }

        public string Parameter { get; private set; }
        public string Result { get; set; }
    }
}
