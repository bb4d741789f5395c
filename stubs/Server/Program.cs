/*
 * Stand-in for the game's dedicated server: loads the plug-in DLLs that lie beside it, as a server
 * loads its plug-ins folder, then turns each typed line into a player's event through the Addon host.
 */
using System;
using System.IO;
using System.Threading;
using Addon;

namespace Server
{
    public static class Program
    {
        public static void Main()
        {
            Host.LoadPlugins(Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll"));
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                try
                {
                    Run(line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries), line);
                }
                catch (ArgumentException e)
                {
                    Console.WriteLine("error: " + e.Message);
                }
            }
        }

        static void Run(string[] words, string line)
        {
            switch (Arg(words, 0, "command"))
            {
                case "connect":
                    string name = Arg(words, 1, "name");
                    if (Host.Find(name) != null)
                    {
                        throw new ArgumentException(name + " is already connected");
                    }
                    string team = Arg(words, 2, "team");
                    if (team != "allies" && team != "axis")
                    {
                        throw new ArgumentException("team is allies or axis, not " + team);
                    }
                    Host.Connect(name, team == "axis" ? Teams.Axis : Teams.Allies);
                    break;
                case "spawn":
                    Host.Spawn(Player(words, 1));
                    break;
                case "say":
                    ServerClient client = Player(words, 1);
                    Arg(words, 2, "text");
                    Host.Say(client, line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries)[2]);
                    break;
                case "damage":
                    Host.Damage(Player(words, 1), Player(words, 2), Arg(words, 3, "weapon"), Number(words, 4));
                    break;
                case "status":
                    foreach (ServerClient c in Host.Clients())
                    {
                        Console.WriteLine(Host.Status(c));
                    }
                    break;
                case "wait":
                    Thread.Sleep(Number(words, 1) * 1000);
                    break;
                default:
                    throw new ArgumentException("unknown command " + words[0]);
            }
        }

        static string Arg(string[] words, int i, string what)
        {
            if (i >= words.Length)
            {
                throw new ArgumentException("missing " + what);
            }
            return words[i];
        }

        static ServerClient Player(string[] words, int i)
        {
            ServerClient client = Host.Find(Arg(words, i, "player"));
            if (client == null)
            {
                throw new ArgumentException("unknown player " + words[i]);
            }
            return client;
        }

        static int Number(string[] words, int i)
        {
            int n;
            if (!int.TryParse(Arg(words, i, "number"), out n))
            {
                throw new ArgumentException(words[i] + " is not a number");
            }
            return n;
        }
    }
}
