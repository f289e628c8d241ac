// Stand-in for the phone: starts the app, then takes one command a line from standard input.
using System;

namespace AndroidDevice
{
    public static class Program
    {
        public static void Main()
        {
            var phone = new Phone(Console.Out);
            phone.Start();

            string line;
            while ((line = Console.ReadLine()) != null && phone.Run(line))
            {
            }
        }
    }
}
