/*
 * Splits a Windows command-line string into arguments through shell32's CommandLineToArgvW, copies
 * each returned pointer into a managed string, and then frees the native array with LocalFree. It
 * also declares a delegate shape for window-message handlers.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Interop;

namespace Microsoft.Shell
{
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static class NativeMethods
    {
        [DllImport("shell32.dll", CharSet = CharSet.Unicode, EntryPoint = "CommandLineToArgvW")]
        private static extern IntPtr _CommandLineToArgvW([MarshalAs(UnmanagedType.LPWStr)] string cmdLine, out int numArgs);

        public static string[] CommandLineToArgvW(string cmdLine)
        {
            IntPtr argv = IntPtr.Zero;
            try
            {
                int numArgs = 0;
                argv = _CommandLineToArgvW(cmdLine, out numArgs);
                // A zero pointer means the native call failed, and a Win32Exception is thrown.
                if (argv == IntPtr.Zero)
                {
                    throw new System.ComponentModel.Win32Exception();
                }
                var result = new string[numArgs];
                for (int i = 0; i < numArgs; i++)
                {
                    // Array entries are pointer-sized, so entry i sits at byte offset i times 4 in
                    // a 32-bit process or i times 8 in a 64-bit one.
                    IntPtr currArg = Marshal.ReadIntPtr(argv, i * Marshal.SizeOf(typeof(IntPtr)));
                    result[i] = Marshal.PtrToStringUni(currArg);
                }
                return result;
            }
            finally
            {
                // The finally block frees the array even if copying throws; when the call failed,
                // argv is still zero.
                IntPtr p = _LocalFree(argv);
            }
        }
        [DllImport("kernel32.dll", EntryPoint = "LocalFree", SetLastError = true)]
        private static extern IntPtr _LocalFree(IntPtr hMem);

        public delegate IntPtr MessageHandler(WM uMsg, IntPtr wParam, IntPtr lParam, out bool handled);
    }
}
