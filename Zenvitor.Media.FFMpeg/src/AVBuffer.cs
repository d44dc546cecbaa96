using System;
using System.Runtime.InteropServices;

namespace Zenvitor.Media.FFMpeg {
	/// <summary>
	/// Mirrors the native buffer. Because refcount is volatile, each read is fresh, but an
	/// increment made here is still not atomic.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct AVBuffer {
		public IntPtr/*uint8_t **/ data; ///< data described by this buffer
		public int size; ///< size of data in bytes

		/// 
		/// number of existing AVBufferRef instances referring to this buffer
		/// 
		public volatile int refcount;

		/// <summary>
		/// Invoked with opaque and data when the last reference is released.
		/// </summary>
		public AVBuffer.FreeCallback free;
		public IntPtr/*void **/ opaque;
		public int flags;

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate void FreeCallback(IntPtr opaque, IntPtr data);
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct AVBufferPool {
		public SByte mutex;
        public volatile IntPtr/*AVBuffer **/ pool;
        public volatile int refcount;
        public volatile int nb_allocated;
        public int size;
		public AVBufferPool.AllocCallback alloc;

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate IntPtr AllocCallback(int size);
	}

	/// <summary>
	/// data and size describe the referenced range, which can be part of the buffer's own data, so
	/// size can be smaller than AVBuffer.size.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct AVBufferRef {
		public IntPtr/*AVBuffer **/ buffer;

		/// <summary>
		/// the data buffer, may be a sub-buffer of buffer->data
		/// </summary>
		public IntPtr/*uint8_t **/ data;

		/// <summary>
		/// The size of data in bytes.
		/// </summary>
		public int size;
	}
}
