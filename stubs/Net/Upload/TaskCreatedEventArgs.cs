// Stand-in for the TaskCreatedEventArgs type of the maker's Zenvitor.Net.Upload library (not
// available), written from its callers: tells that an upload has begun; its callers read nothing
// from it.
using System;

namespace Zenvitor.Net.Upload
{
    public class TaskCreatedEventArgs : EventArgs
    {
    }
}
