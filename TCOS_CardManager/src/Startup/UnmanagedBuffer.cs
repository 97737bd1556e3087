using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;

namespace Startup
{
    /// <summary>
    /// Represents a safe handle to the global memory block. 
    /// </summary>
    internal sealed class UnmanagedBuffer : SafeHandle
    {
        readonly int _capacity;

        /// <summary>
        /// Constructor.
        /// </summary>
        [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
        private UnmanagedBuffer(System.IntPtr buffer, int size) : base(System.IntPtr.Zero, true)
        {
            _capacity = size;

            // The handle is owned, so ReleaseHandle frees it with FreeHGlobal when the SafeHandle
            // is disposed or finalized.
            SetHandle(buffer);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        private UnmanagedBuffer() : base(System.IntPtr.Zero, true)
        {
        }

        /// <summary>
        /// When overridden in a derived class, gets a value indicating whether the handle value is invalid.
        /// 
        /// <returns>
        /// true if the handle is not valid; otherwise, false.
        /// </returns>
        /// </summary>
        public override bool IsInvalid
        {
            // A zero handle counts as invalid, so an empty buffer never reaches ReleaseHandle.
            get { return System.IntPtr.Zero == handle; }
        }

        /// <summary>
        /// Gets the Capacity
        /// </summary>
        public int GetSize()
        {
            return _capacity;
        }

        public static UnmanagedBuffer Allocate(int capacity)
        {
            // AllocHGlobal does not zero the block, so callers must write the contents before
            // reading them.
            return new UnmanagedBuffer(Marshal.AllocHGlobal(capacity), capacity);
        }

        public static UnmanagedBuffer CreateEmpty()
        {
            // The empty buffer has capacity 0 and no memory, so nothing is freed for it.
            return new UnmanagedBuffer();
        }
       
        
        /// <summary>
        /// When overridden in a derived class, executes the code required to free the handle.
        /// 
        /// <returns>
        /// true if the handle is released successfully; otherwise, in the event of a catastrophic failure, false. In this case, it generates a releaseHandleFailed MDA Managed Debugging Assistant.
        /// </returns>
        /// </summary>
        protected override bool ReleaseHandle()
        {
            Marshal.FreeHGlobal(handle);
            return true;
        }
    }
}
