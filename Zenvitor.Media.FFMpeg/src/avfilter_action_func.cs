using System;
using System.Runtime.InteropServices;

namespace Zenvitor.Media.FFMpeg
{
    /**
     * A function pointer passed to the @ref execute callback to be executed
     * in parallel by @ref avfilter_execute().
     */
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate int avfilter_action_func(ref AVFilterContext ctx, IntPtr arg, int jobnr, int nb_jobs);
}
