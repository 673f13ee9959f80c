using System;
using System.Globalization;

namespace Player
{
    public static class Program
    {
        /// <summary>dotnet run --project player [DATA_FOLDER]: the game, with commands from the keyboard or a pipe.</summary>
        public static void Main(string[] args)
        {
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            Runner.Run(args.Length > 0 ? args[0] : "userdata", Console.In, Console.Out);
        }
    }
}
