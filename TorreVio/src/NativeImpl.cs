/*
 * Gives each managed wrapper a small block of unmanaged memory holding a GCHandle to its native
 * object. Create allocates the block and keeps the object from being collected through the handle.
 * The typed structs cast the handle's Target back to their native type, and Delete frees both.
 * Every Create needs exactly one matching Delete, or the block and the object it keeps alive are
 * never released.
 */
using System;
using System.Runtime.InteropServices;

namespace TorreVio
{
    /// <summary>
    /// The native half of a wrapper: a block of native memory that keeps the native object it wraps
    /// reachable through a handle.
    /// </summary>
    internal interface INativeImpl
    {
        /// <summary>
        /// Settable so that Create can write the handle straight into the unmanaged block through
        /// the pointer.
        /// </summary>
        GCHandle Handle { get; set; }
    }

    internal static unsafe class NativeImpl
    {
        public static T* Create<T>(object native) where T : unmanaged, INativeImpl
        {
            // AllocHGlobal memory is not zeroed, so the block is cleared before the handle is
            // stored in it.
            T* p = (T*)Marshal.AllocHGlobal(sizeof(T));
            *p = default(T);
            // A normal handle, not a pinned one: the object stays reachable while the block lives,
            // but it may still move.
            p->Handle = GCHandle.Alloc(native);
            return p;
        }

        /// <summary>
        /// Frees the handle and the memory; a null pointer is left alone, so it may be called twice.
        /// </summary>
        public static void Delete<T>(ref T* p) where T : unmanaged, INativeImpl
        {
            // Delete writes null back through ref, so the caller's field is cleared and a later
            // call returns here.
            if (p == null)
            {
                return;
            }
            p->Handle.Free();
            Marshal.FreeHGlobal((IntPtr)p);
            p = null;
        }
    }

    /// <summary>
    /// Each struct below holds only its handle and casts Target to one native type; the cast throws
    /// InvalidCastException if Create was given an object of another type.
    /// </summary>
    internal struct AlarmNativeImpl : INativeImpl
    {
        public GCHandle Handle { get; set; }
        public Galrarel.IAlarm Alarm => (Galrarel.IAlarm)Handle.Target;
    }

    internal struct BookmarkNativeImpl : INativeImpl
    {
        public GCHandle Handle { get; set; }
        public Galrarel.IBookmark Bookmark => (Galrarel.IBookmark)Handle.Target;
    }

    internal struct CellNativeImpl : INativeImpl
    {
        public GCHandle Handle { get; set; }
        public Galrarel.ICell Cell => (Galrarel.ICell)Handle.Target;
    }

    internal struct LayoutNativeImpl : INativeImpl
    {
        public GCHandle Handle { get; set; }
        public Galrarel.ILayout Layout => (Galrarel.ILayout)Handle.Target;
    }

    internal struct SavedPanelNativeImpl : INativeImpl
    {
        public GCHandle Handle { get; set; }
        public Galrarel.ISavedPanel SavedPanel => (Galrarel.ISavedPanel)Handle.Target;
    }

    internal struct SavedViewNativeImpl : INativeImpl
    {
        public GCHandle Handle { get; set; }
        public Galrarel.ISavedView SavedView => (Galrarel.ISavedView)Handle.Target;
    }

    internal struct TextSourceNativeImpl : INativeImpl
    {
        public GCHandle Handle { get; set; }
        public Galrarel.ITextSource TextSource => (Galrarel.ITextSource)Handle.Target;
    }

    internal struct StreamNativeImpl : INativeImpl
    {
        public GCHandle Handle { get; set; }
        public Galrarel.NativeStream Stream => (Galrarel.NativeStream)Handle.Target;
    }

    internal struct StreamGroupNativeImpl : INativeImpl
    {
        public GCHandle Handle { get; set; }
        public Galrarel.IStreamGroup StreamGroup => (Galrarel.IStreamGroup)Handle.Target;
    }

    internal struct ExportNativeImpl : INativeImpl
    {
        public GCHandle Handle { get; set; }
        public Galrarel.IExport Export => (Galrarel.IExport)Handle.Target;
    }

    internal struct BackupNativeImpl : INativeImpl
    {
        public GCHandle Handle { get; set; }
        public Galrarel.IBackup Backup => (Galrarel.IBackup)Handle.Target;
    }

    internal struct EventStreamerNativeImpl : INativeImpl
    {
        public GCHandle Handle { get; set; }
        public Galrarel.IEventStreamer EventStreamer => (Galrarel.IEventStreamer)Handle.Target;
    }

    internal struct QueryNativeImpl : INativeImpl
    {
        public GCHandle Handle { get; set; }
        public Galrarel.IQuery Query => (Galrarel.IQuery)Handle.Target;
    }
}
