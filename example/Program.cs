/*
 * Starts the scene named by the first argument, or game when there is none, then runs each input
 * line as a command until input ends.
 */
using System;

Host.Start(args.Length > 0 ? args[0] : "game");
string line;
while ((line = Console.ReadLine()) != null)
    Host.Do(line);
