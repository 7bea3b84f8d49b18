// Stand-in for the host's ManagedServices assembly (the managed SDK of 3ds Max), so that the
// panel builds and runs outside the host: its script engine, main window, folders and UI colour.
// It holds only what the panel calls.
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows;

namespace ManagedServices
{
    /// <summary>
    /// The host's MAXScript engine.
    /// </summary>
    public static class MaxscriptSDK
    {
        /// <summary>
        /// No script engine runs outside the host, so the command is written to the console.
        /// </summary>
        public static void ExecuteMaxscriptCommand(string command)
        {
            Console.WriteLine(command);
        }
    }

    /// <summary>
    /// The host application.
    /// </summary>
    public static class AppSDK
    {
        /// <summary>
        /// The handle of this process's main window, or zero while it has none.
        /// </summary>
        public static IntPtr GetMaxHWND()
        {
            return Process.GetCurrentProcess().MainWindowHandle;
        }

        /// <summary>
        /// The host hooks its own input handling into the window; outside it there is none.
        /// </summary>
        public static void ConfigureWindowForMax(Window window)
        {
        }
    }

    /// <summary>
    /// The host's folders.
    /// </summary>
    public static class PathSDK
    {
        public enum DirectoryID
        {
            PLUGCFG,
            UI,
            UI_ad
        }

        /// <summary>
        /// A folder named after the id beside the program, ending in a separator.
        /// </summary>
        public static string GetDirectoryPath(DirectoryID id)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, id.ToString()) + Path.DirectorySeparatorChar;
        }
    }

    /// <summary>
    /// The host's UI theme.
    /// </summary>
    public class CuiUpdater
    {
        private static readonly CuiUpdater instance = new CuiUpdater();

        public static CuiUpdater GetInstance()
        {
            return instance;
        }

        /// <summary>
        /// Every UI colour is the dark grey of the host's default theme.
        /// </summary>
        public Color GetMaxColor(int id)
        {
            return Color.FromArgb(68, 68, 68);
        }
    }
}
