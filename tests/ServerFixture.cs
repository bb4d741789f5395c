using System;
using System.IO;
using System.Linq;
using System.Threading;
using Addon;

namespace tests
{
    // One host per process, as on the game server: the three plug-ins loaded once over a config
    // that already holds one cost, with everything printed kept for the tests to read.
    public class ServerFixture
    {
        public readonly Capture Out = new Capture();
        int players;

        public ServerFixture()
        {
            Host.ConfigPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".ini");
            File.WriteAllText(Host.ConfigPath, "[Mw3Shop]\nMP5COST=250\n");
            Console.SetOut(Out);
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            Host.LoadPlugins(new[] { "mw3zombie", "mw3zombiedvars", "mw3zombiespam" }.Select(n => Path.Combine(dir, n + ".dll")));
        }

        public ServerClient Player(Teams team)
        {
            ServerClient client = Host.Connect("P" + (++players), team);
            Host.Spawn(client);
            return client;
        }

        // What the action printed.
        public string Run(Action action)
        {
            int mark = Out.ToString().Length;
            action();
            return Out.ToString().Substring(mark);
        }

        public string Say(ServerClient client, string message)
        {
            return Run(() => Host.Say(client, message));
        }

        public string Kill(ServerClient attacker, ServerClient victim)
        {
            if (victim.Other.Health <= 0)
            {
                Host.Spawn(victim);
            }
            return Run(() => Host.Damage(attacker, victim, "iw5_m4_mp", 1000));
        }

        // Pool threads can start late under Mono while the pool grows, so waits are generous.
        public bool WaitFor(string text, int seconds)
        {
            for (int i = 0; i < seconds * 10 && !Out.ToString().Contains(text); i++)
            {
                Thread.Sleep(100);
            }
            return Out.ToString().Contains(text);
        }
    }

    public class Capture : StringWriter
    {
        public override void Write(char value)
        {
            lock (this) base.Write(value);
        }

        public override void Write(string value)
        {
            lock (this) base.Write(value);
        }

        public override void Write(char[] buffer, int index, int count)
        {
            lock (this) base.Write(buffer, index, count);
        }

        public override string ToString()
        {
            lock (this) return base.ToString();
        }
    }
}
