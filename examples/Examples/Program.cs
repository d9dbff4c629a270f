/*
 * Picks an example by the first argument and passes it the whole argument array, returning its
 * result as the exit code; no argument or an unknown name prints usage and returns 2.
 */
using System;

namespace Examples
{
    /// <summary>
    /// Starts the example that the first argument names.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Windows Forms needs a single-threaded apartment for the examples that show forms.
        /// </summary>
        [STAThread]
        public static int Main(string[] args)
        {
            switch (args.Length > 0 ? args[0] : string.Empty)
            {
                case "proxy":
                    return ProxyExample.Run(args);
                case "controls":
                    return ControlsExample.Run(args);
                case "supplier":
                    return SupplierExample.Run(args);
                case "supplier-options":
                    return SupplierOptionsExample.Run(args);
                default:
                    Console.Error.WriteLine("usage: Examples.exe proxy URL [USER PASSWORD] | supplier TERM | supplier-options | controls");
                    return 2;
            }
        }
    }
}
