/*
 * Device is static, so Start must run first: it loads the app and runs its launcher activity
 * before the first screen is printed. Each input line is one action, split at the first space into
 * a verb and the rest, and the whole screen is printed again after each action that succeeds. An
 * action the screen doesn't offer, or a number that doesn't parse, is reported and the loop goes
 * on. The end of input or quit ends the program.
 */
using System;
using System.IO;
using System.Linq;
using Android.Host;

// Plays the device for the app: starts its launcher activity with the app's data folder (the
// first argument, else one that lasts between runs), takes one action a line from standard input
// and prints the screen after each.
var dataFolder = args.Length > 0 ? args[0] : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "triage-app");
Device.Log = message => Console.WriteLine($"   ... {message}");
Device.Start("Android.App", dataFolder);
Console.Write(Device.Screen());

string line;
while ((line = Console.ReadLine()) != null)
{
    // The count of 2 keeps the rest whole, so "type 12 mm" gives the verb type and the text "12
    // mm".
    var words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0)
    {
        continue;
    }
    var rest = words.Length > 1 ? words[1] : "";
    Console.WriteLine($"> {line.Trim()}");
    try
    {
        switch (words[0])
        {
            case "tap":
                var target = rest.Split(' ');
                // For "tap save 2" the id is save and the row is 2; without a row, the view is
                // searched for on the whole activity screen.
                Device.Tap(target[0], target.Length > 1 ? int.Parse(target[1]) : (int?)null);
                break;
            case "pick":
                Device.Pick(int.Parse(rest));
                break;
            case "type":
                Device.Type(rest);
                break;
            case "done":
                Device.ImeDone();
                break;
            case "enter":
                Device.EnterKey();
                break;
            case "press":
                Device.Press(rest);
                break;
            case "back":
                Device.Back();
                break;
            case "up":
                Device.Up();
                break;
            case "menu":
                Console.WriteLine("   menu: " + string.Join(", ", Device.Menu()));
                // continue skips the screen print, since listing the menu changes nothing.
                continue;
            case "choose":
                Device.Choose(rest);
                break;
            case "quit":
                return;
            default:
                Console.WriteLine("   actions: tap ID [ROW], pick ROW, type TEXT, done, enter, press BUTTON, back, up, menu, choose ITEM, quit");
                continue;
        }
    }
    catch (Exception e) when (e is Device.ActionNotPossibleException || e is FormatException)
    {
        Console.WriteLine($"   not possible: {e.Message}");
        continue;
    }
    Console.Write(Device.Screen());
}
