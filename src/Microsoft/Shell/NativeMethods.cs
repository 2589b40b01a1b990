/*
 * Splits a command-line string into arguments by calling shell32's CommandLineToArgvW, which
 * applies the Windows quoting rules. It then copies each returned wide string into a managed array
 * and releases the native block with LocalFree.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Security;

namespace Microsoft.Shell
{
    [SuppressUnmanagedCodeSecurity]
    internal static class NativeMethods 
    {
        public delegate IntPtr MessageHandler(WM uMsg, IntPtr wParam, IntPtr lParam, out bool handled);
        
        [DllImport("shell32.dll", CharSet = CharSet.Unicode, PreserveSig = true)]
        private static extern IntPtr CommandLineToArgvW(
            [MarshalAs(UnmanagedType.LPWStr)]
            String cmdLine,
            out Int32 numArgs);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern IntPtr LocalFree(IntPtr hMem);


        public static string[] CommandLineToArgvW(string cmdLine)
        {
            IntPtr argv = IntPtr.Zero;
            try
            {
                int numberOfArgs = 0;
                argv = CommandLineToArgvW(cmdLine, out numberOfArgs);
                // A zero pointer means the call failed, which is raised as a Win32Exception; the
                // finally block still runs.
                if (argv == IntPtr.Zero)
                {
                    throw new Win32Exception();
                }
                var result = new string[numberOfArgs];

                for (int i = 0; i < numberOfArgs; i++)
                {
                    // The native result is an array of string pointers, so argument i sits at i
                    // times the pointer size, which is 8 bytes in a 64-bit process.
                    IntPtr currArg = Marshal.ReadIntPtr(argv, i * Marshal.SizeOf(typeof(IntPtr)));
                    result[i] = Marshal.PtrToStringUni(currArg);
                }

                return result;
            }
            finally
            {
                LocalFree(argv);
            }
        }
    }
}
