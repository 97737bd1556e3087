/*
 * Describes one alternate data stream of a file and lets callers open or delete it. The
 * constructors either copy the name, type, attributes and size from a FileNative.FileInfoData
 * record, which marks the stream as existing, or build the stream from a path and a name and ask
 * FileNative.GetStreamSize for the size only when the caller says the stream exists. Two instances
 * are equal when their file path and stream name match, ignoring case. Delete and every Open
 * overload first demand a permission on the owning file path, then call FileNative with the
 * combined stream path. All Open overloads lead to the five-argument version.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using Microsoft.Win32.SafeHandles;
using System.Security;
using System.Security.Permissions;
using Startup;

namespace TCOS_CardManager
{
    /// <summary>
    ///     Provides information about an alternate stream of an NTFS file.
    /// </summary>
    /// <remarks>
    ///   <para>
    ///     You can use this class for storing and operating with alternate streams of NTFS files.
    ///   </para>
    ///   <para>
    ///     "When directories, volumes, or the file system support alternate streams, you can define and store separate
    ///     data streams for one file name".
    ///     In its simplest form, the syntax of a stream is "filename:stream-name:stream-type".
    ///   </para>
    /// </remarks>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Str", Justification = "The word Str refers to the name of a stream, not to a Microsoft .NET CLR string variable as in \"szMyString\".")]
    [DebuggerDisplay("{FullPath}")]
    public sealed class AlternateDataStreamInfo : IEquatable<AlternateDataStreamInfo>
    {
        /// <summary>
        /// Combined path that is passed to the native calls and returned by ToString; equality and
        /// hashing ignore it.
        /// </summary>
        private readonly string _fullPath;
        private readonly string _filePath;
        private readonly string _name;
        private readonly FileStreamType _streamType;
        private readonly FileStreamAttributes _streamAttributes;
        private readonly long _size;
        /// <summary>
        /// Set to true for streams built from an enumerated record; otherwise the caller decides
        /// it. Size stays 0 while this is false.
        /// </summary>
        private readonly bool _exists;

        /// <summary>
        /// The record comes from an enumeration of streams, so the stream is taken to exist and its
        /// size is read from the record instead of a second native query.
        /// </summary>
        internal AlternateDataStreamInfo(string basePath, FileNative.FileInfoData streamData)
        {
            _filePath = basePath;
            _name = streamData.cStreamName;
            _streamType = streamData.dwStreamType;
            _streamAttributes = streamData.dwStreamAttributes;
            _size = streamData.StreamSize;
            _exists = true;

            _fullPath = FileNative.CombinePath(_filePath, _name);
        }

        internal AlternateDataStreamInfo(string filePath, string name, string fullPath, bool exists)
        {
            // A null or empty full path is derived from the file path and the name. A full path
            // the caller supplies is kept as given and is not checked against them.
            if (string.IsNullOrEmpty(fullPath))
            {
                fullPath = FileNative.CombinePath(filePath, name);
            }

            // The type is fixed to AlternateDataStream here, and the attributes keep their default
            // value.
            _streamType = FileStreamType.AlternateDataStream;
            _filePath = filePath;
            _name = name;
            _fullPath = fullPath;
            _exists = exists;

            // The size is queried only for a stream flagged as existing, so a missing stream
            // leaves _size at 0 and no native query is made.
            if (_exists)
            {
                _size = FileNative.GetStreamSize(_fullPath);
            }
        }

        public string FullPath
        {
            get
            {
                return _fullPath;
            }
        }

        public string FilePath
        {
            get
            {
                return _filePath;
            }
        }

        public string Name
        {
            get
            {
                return _name;
            }
        }

        public bool Exists
        {
            get
            {
                return _exists;
            }
        }

        public long Size
        {
            get
            {
                return _size;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public FileStreamType StreamType
        {
            get
            {
                return _streamType;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public FileStreamAttributes Attributes
        {
            get
            {
                return _streamAttributes;
            }
        }

        public override string ToString()
        {
            return FullPath;
        }



        /// <summary>
        /// Combines case-insensitive hashes of the file path and the name, with null treated as
        /// empty, so that instances equal under Equals produce the same hash.
        /// </summary>
        public override int GetHashCode()
        {
            var sc = StringComparer.OrdinalIgnoreCase;
            int hash = sc.GetHashCode(_filePath ?? string.Empty) ^ sc.GetHashCode(_name ?? string.Empty);
            return hash;
        }



        /// <summary>
        /// Any non-null object that is not an AlternateDataStreamInfo returns false. Everything
        /// else goes to the typed Equals.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (null == obj)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            var info = obj as AlternateDataStreamInfo;
            return (object)info != null && Equals(info);
        }



        public bool Equals(AlternateDataStreamInfo other)
        {
            // The cast to object keeps this null check from going through the overloaded ==
            // operator.
            if (null == (object)other)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Full path, size and existence are not compared, so an instance created with exists
            // false equals an enumerated instance for the same file and stream.
            var sc = StringComparer.OrdinalIgnoreCase;
            return sc.Equals(_filePath ?? string.Empty, other._filePath ?? string.Empty) && sc.Equals(_name ?? string.Empty, other._name ?? string.Empty);
        }



        /// <summary>
        /// Two nulls are equal, a single null is not, and in every other case the result comes from
        /// Equals.
        /// </summary>
        public static bool operator ==(AlternateDataStreamInfo first, AlternateDataStreamInfo second)
        {
            if (ReferenceEquals(first, second))
                return true;

            if (null == (object)first) return false;
            if (null == (object)second) return false;

            return first.Equals(second);
        }

        public static bool operator !=(AlternateDataStreamInfo first, AlternateDataStreamInfo second)
        {
            if (ReferenceEquals(first, second))
                return false;

            if (null == (object)first) return true;
            if (null == (object)second) return true;

            return !first.Equals(second);
        }

        /// <returns>Returns true when the alternate data stream exists and removal succeeded, otherwise false.</returns>
        public bool Delete()
        {
            // Write permission is demanded on the owning file path, not on the stream path. A
            // failed demand throws before the native delete runs.
            new FileIOPermission(FileIOPermissionAccess.Write, _filePath).Demand();

            return FileNative.DeleteFileCore(FullPath);
        }


        /// <summary>
        /// Builds permission flags from the mode, then adds flags for the access. For example,
        /// Append with Write gives Append|Write, and Open with Read gives Read. A mode not listed
        /// adds nothing and leaves NoAccess.
        /// </summary>
        private static FileIOPermissionAccess ConvertFileModeToPermission(FileMode mode, FileAccess access)
        {
            FileIOPermissionAccess permission = FileIOPermissionAccess.NoAccess;
            switch (mode)
            {
                case FileMode.Append:
                    permission = FileIOPermissionAccess.Append;
                    break;

                case FileMode.Create:
                case FileMode.CreateNew:
                case FileMode.OpenOrCreate:
                case FileMode.Truncate:
                    permission = FileIOPermissionAccess.Write;
                    break;

                case FileMode.Open:
                    permission = FileIOPermissionAccess.Read;
                    break;
            }
            switch (access)
            {
                case FileAccess.Read:
                    permission |= FileIOPermissionAccess.Read;
                    break;

                case FileAccess.ReadWrite:
                    permission |= FileIOPermissionAccess.Write;
                    permission |= FileIOPermissionAccess.Read;
                    break;

                case FileAccess.Write:
                    permission |= FileIOPermissionAccess.Write;
                    break;
            }
            return permission;
        }

      
        public FileStream Open(FileMode mode, FileAccess access, FileShare share, int bufferSize, bool useAsync)
        {
            // A zero or negative buffer size is rejected before any permission demand is made or
            // any handle is opened.
            if (0 >= bufferSize)
            {
                throw new ArgumentOutOfRangeException(@"bufferSize", bufferSize, null);
            }
            
            FileIOPermissionAccess permission = ConvertFileModeToPermission(mode, access);
            new FileIOPermission(permission, _filePath).Demand();

            // The same useAsync value selects overlapped native I/O and is passed to the
            // FileStream, so the stream's async mode matches the handle.
            FileNative.FileOpenOptions fileOptions = useAsync ? FileNative.FileOpenOptions.Overlapped : FileNative.FileOpenOptions.None;
            SafeFileHandle safeHandle = FileNative.CreateFile(FullPath, FileNative.ToNativeAccess(access), share, IntPtr.Zero, mode, fileOptions, IntPtr.Zero);

            // An invalid handle is passed, with the stream path, to FileNative.WinIOError before
            // any FileStream wraps it.
            if (safeHandle.IsInvalid)
            {
                FileNative.WinIOError(FullPath);
            }

            // The FileStream wraps the native handle, so disposing the stream releases it.
            return new FileStream(safeHandle, access, bufferSize, useAsync);
        }


        public FileStream Open(FileMode mode, FileAccess access, FileShare share, int bufferSize)
        {
            return Open(mode, access, share, bufferSize, false);
        }

        public FileStream Open(FileMode mode, FileAccess access, FileShare share)
        {
            return Open(mode, access, share, 4096, false);
        }

        /// <summary>
        /// Defaults are no sharing, a 4096-byte buffer and synchronous I/O.
        /// </summary>
        public FileStream Open(FileMode mode, FileAccess access)
        {
            return Open(mode, access, FileShare.None, 4096, false);
        }

        public FileStream Open(FileMode mode)
        {
            // Append is paired with Write access and every other mode with ReadWrite. For example,
            // Open(FileMode.Append) becomes Append plus Write, so only the Append and Write
            // permissions are demanded.
            FileAccess fileAccess = (mode == FileMode.Append) ? FileAccess.Write : FileAccess.ReadWrite;
            return Open(mode, fileAccess, FileShare.None, 4096, false);
        }

        public FileStream OpenRead()
        {
            return Open(FileMode.Open, FileAccess.Read, FileShare.Read);
        }


        /// <summary>
        /// OpenOrCreate creates the stream if it is absent, and the stream is not shared while
        /// open.
        /// </summary>
        public FileStream OpenWrite()
        {
            return Open(FileMode.OpenOrCreate, FileAccess.Write, FileShare.None);
        }


        /// <summary>
        /// The reader wraps the FileStream, so the caller disposes the reader to close the stream.
        /// </summary>
        public StreamReader OpenText()
        {
            Stream file = Open(FileMode.Open, FileAccess.Read, FileShare.Read);
            return new StreamReader(file);
        }
    }
}
