namespace QueryTool
{
    /// <summary>
    /// Gives this windowed program a console while it runs a command line: the parent's console
    /// when it was started from one, else a new one.
    /// </summary>
    internal static class ConsoleUtils
    {
        private const int ATTACH_PARENT_PROCESS = -1;

        public static void ShowConsoleWindow()
        {
            if (!Win32NativeMethods.AttachConsole(ATTACH_PARENT_PROCESS))
            {
                Win32NativeMethods.AllocConsole();
            }
        }

        public static void FreeConsoleWindow()
        {
            Win32NativeMethods.FreeConsole();
        }
    }
}
