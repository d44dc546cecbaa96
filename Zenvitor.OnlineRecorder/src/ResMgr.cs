/*
 * Picks one resource table for the whole program, based on display scaling.
 */
namespace Zenvitor.OnlineRecorder
{
    class ResMgr
    {
        static IResTable table;
        public static IResTable Table
        {
            get
            {
                return table;
            }
        }

        /// <summary>
        /// Runs once before first use, and the table is never reassigned afterwards.
        /// </summary>
        static ResMgr()
        {
            if (DpiHelper.Scaled)
            {
                table = new LargeCustomResTable();
            }
            else
            {
                table = new NormalCustomResTable();
            }
        }
    }
}
