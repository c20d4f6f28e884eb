// Stand-in for the phone's platform head: starts the app and reads commands, one a line.
using System;

namespace Phone
{
    public static class Program
    {
        public static void Main()
        {
            var phone = Handset.Current;
            phone.ReadLine = Console.ReadLine;
            phone.Write = Console.WriteLine;
            phone.Start(() => new DORVOVIK.Mobile.App());
            Console.WriteLine(phone.Screen());
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                Console.WriteLine("> " + line);
                Console.WriteLine(phone.Do(line) ?? phone.Screen());
            }
        }
    }
}
