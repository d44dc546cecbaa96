using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace Zenvitor.Media.FFMpeg
{
    /**
     * A function executing multiple jobs, possibly in parallel.
     *
     * @param ctx the filter context to which this callback is defined
     * @param func the function to execute, the same as the one passed to
     *             avfilter_execute()
     * @param arg the argument to the function, the same as the one passed to
     *            avfilter_execute()
     * @param ret a nb_jobs-sized array to be filled with return values from each
     *            invocation of func()
     *
     * @see avfilter_execute()
     */
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate int avfilter_execute_func(ref AVFilterContext ctx, avfilter_action_func func, IntPtr arg, IntPtr ret, int nb_jobs);
}
