using System;

namespace Examples
{
    /// <summary>
    /// Starts the example that the first argument names.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            switch (args.Length > 0 ? args[0] : string.Empty)
            {
                case "proxy":
                    return ProxyExample.Run(args);
                default:
                    Console.Error.WriteLine("usage: Examples.exe proxy URL [USER PASSWORD]");
                    return 2;
            }
        }
    }
}
