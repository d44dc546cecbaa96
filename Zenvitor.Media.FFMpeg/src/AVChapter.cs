using System;
using System.Runtime.InteropServices;

namespace Zenvitor.Media.FFMpeg {
	[StructLayout(LayoutKind.Sequential)]
	public struct AVChapter {
        public long id;            /// unique ID to identify the chapter (int64_t since FFmpeg 5)
        public AVRational time_base;  /// time base in which the start/end timestamps are specified 
        /// <summary>
        /// Values are in time_base units: with a time_base of 1/1000, a start of 5000 means 5
        /// seconds.
        /// </summary>
        public long start, end;  /// chapter start/end time in time_base units 
        public IntPtr/*AVDictionary **/ metadata;
	}
}
