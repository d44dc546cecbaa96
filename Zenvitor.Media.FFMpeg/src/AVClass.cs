using System;
using System.Runtime.InteropServices;

namespace Zenvitor.Media.FFMpeg {
	/// <summary>
	/// Field order and sizes must match the native AVClass. Delegate fields are marshaled from
	/// native function pointers, and a null pointer becomes a null delegate, so test before
	/// invoking.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
    public struct AVClass {
        public IntPtr/*const char **/ class_name;  /// The name of the class. 

        /// <summary>
        /// A pointer to a function which returns the name of a context
        /// instance  ctx associated with the class.
        /// </summary>
        public AVClass.ItemNameCallback item_name;

        /// <summary>
        /// a pointer to the first option specified in the class if any or NULL
        ///
        /// <see cref="av_set_default_options()"/>
        /// </summary>
        public IntPtr/*const AVOption **/ option;

        /// <summary>
        /// LIBAVUTIL_VERSION with which this structure was created.
        /// This is used to allow fields to be added without requiring major
        /// version bumps everywhere.
        /// </summary>
        public int version;

        /// <summary>
        /// Offset in the structure where log_level_offset is stored.
        /// 0 means there is no such variable
        /// </summary>
        public int log_level_offset_offset;

        /// <summary>
        /// Offset in the structure where a pointer to the parent context for
        ///  logging is stored. For example a decoder could pass its AVCodecContext
        /// to eval as such a parent context, which an av_log() implementation
        /// could then leverage to display the parent context.
        /// The offset can be NULL.
        /// </summary>
        public int parent_log_context_offset;


        /// <summary>
        /// Return next AVOptions-enabled child or NULL
        /// </summary>
        public AVClass.ChildNextCallback child_next;


        /// <summary>
        /// Iterate over the AVClass corresponding to potential AVOptions-enabled
        /// children.
        /// </summary>
        public AVClass.ChildClassNextCallback child_class_next;


        /// <summary>
        /// category is one fixed value for the class. get_category, when set, returns a category
        /// for the given ctx.
        /// </summary>
        public AVClassCategory category;


        public AVClass.GetCategoryCallback get_category;


        /// <summary>
        /// Callback to return the supported/allowed ranges.
        /// <seealso cref="AV_OPT_SEARCH_FAKE_OBJ"/>
        /// </summary>
        public AVClass.QueryRangesCallback query_ranges;

		/// <summary>
		/// Every callback uses Cdecl to match the native side. The IntPtr results are native
		/// pointers, and null ends an iteration.
		/// </summary>
		[UnmanagedFunctionPointer( CallingConvention.Cdecl )]
		public delegate IntPtr ChildClassNextCallback ( ref AVClass prev ) ;

		[UnmanagedFunctionPointer( CallingConvention.Cdecl )]
		public delegate IntPtr ChildNextCallback ( IntPtr /*void **/ obj, IntPtr prev ) ;

		[UnmanagedFunctionPointer( CallingConvention.Cdecl )]
		public delegate AVClassCategory GetCategoryCallback ( IntPtr ctc ) ;

		[UnmanagedFunctionPointer( CallingConvention.Cdecl )]
		public delegate IntPtr ItemNameCallback ( IntPtr ctx ) ;

		/// <summary>
		/// or receives a pointer to the output ranges; a negative result means failure.
		/// </summary>
		[UnmanagedFunctionPointer( CallingConvention.Cdecl )]
		public delegate int QueryRangesCallback ( IntPtr /*AVOptionRanges*/ /*struct AVOptionRanges **/ or, IntPtr /*void **/ obj, IntPtr key, int flags ) ;
    }
}
