// Stand-in of the browser page: the scripts' [DllImport("__Internal")] resolves to the native
// stand-in built from stubs/Browser/browser.c, which hands the url back here to be written to the
// console. Not Unity's own code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    internal static class Browser
    {
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void OpenTab(IntPtr url);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void SetOpenTab(IntPtr callback);

        static readonly HashSet<Assembly> bound = new HashSet<Assembly>();
        static readonly OpenTab callback = url => Console.WriteLine("Open new tab: " + Marshal.PtrToStringUTF8(url));
        static IntPtr library;

        /// <summary>Resolves the "__Internal" library of a scripts' assembly to the browser stand-in.</summary>
        internal static void Bind(Assembly scripts)
        {
            if (scripts == typeof(Browser).Assembly || !bound.Add(scripts)) return;
            NativeLibrary.SetDllImportResolver(scripts, (name, assembly, path) => name == "__Internal" ? Load() : IntPtr.Zero);
        }

        static IntPtr Load()
        {
            if (library != IntPtr.Zero) return library;
            library = NativeLibrary.Load(Path.Combine(Path.GetDirectoryName(typeof(Browser).Assembly.Location), "libbrowser.so"));
            var set = Marshal.GetDelegateForFunctionPointer<SetOpenTab>(NativeLibrary.GetExport(library, "browser_set_open_tab"));
            set(Marshal.GetFunctionPointerForDelegate(callback));
            return library;
        }
    }
}
