using System;

// Runs the commands of the README, with a status line after each.
Level.Load();
for (string line; !Level.quit && (line = Console.ReadLine()) != null;)
    Console.WriteLine(Level.Run(line) ? Level.Status() : "usage: wait S|keys V|mouse X|press|release|hit 0-24|catch|fall|miss");
if (Level.quit)
    Console.WriteLine("quit");
