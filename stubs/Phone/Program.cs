// The stand-in phone's console: prints each screen as it settles and takes typed input.
using System;
using System.Linq;
using System.Threading;

namespace Nortevan.Phone
{
    public static class Program
    {
        private const string Help = "Type: tap TEXT | type TEXT | refresh | swipe | back | quit";

        public static int Main(string[] args)
        {
            string Option(string name) => args.SkipWhile(a => a != name).Skip(1).FirstOrDefault();

            var phone = new Phone(Option("--api") ?? "http://127.0.0.1:5080", Option("--account"), Option("--data"));
            var printed = "";
            var last = "";

            Console.WriteLine(Help);

            // Prints the screen once it has stayed the same for a moment.
            var printer = new Timer(_ =>
            {
                var screen = phone.Screen;

                if (screen == last && screen != printed)
                {
                    printed = screen;
                    Console.WriteLine($"----------{Environment.NewLine}{screen}{Environment.NewLine}----------");
                }

                last = screen;
            }, null, 200, 200);

            for (var line = Console.ReadLine(); line != null && line.Trim() != "quit"; line = Console.ReadLine())
            {
                var command = line.Trim();
                var text = command.Contains(' ') ? command.Substring(command.IndexOf(' ') + 1) : "";

                try
                {
                    switch (command.Split(' ')[0])
                    {
                        case "tap": phone.Tap(text); break;
                        case "type": phone.Type(text); break;
                        case "refresh": phone.Refresh(); break;
                        case "swipe": phone.Swipe(); break;
                        case "back": phone.Back(); break;
                        case "": break;
                        default: Console.WriteLine(Help); break;
                    }
                }
                catch (InvalidOperationException e)
                {
                    Console.WriteLine(e.Message);
                }
            }

            printer.Dispose();
            phone.Dispose();
            return 0;
        }
    }
}
