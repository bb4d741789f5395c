/*
 * Stand-in for the game server's side of the plug-in host: one per process. It loads plug-ins,
 * keeps the players, the INI config and the weapon and perk numbers, turns a player's connect,
 * spawn, chat and damage into the plug-ins' handlers, and prints what the plug-ins send as one line
 * on standard output each.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace Addon
{
    public static class Host
    {
        // The config file: the ADDON_CONFIG environment variable, else server.ini beside the host.
        public static string ConfigPath = Environment.GetEnvironmentVariable("ADDON_CONFIG") ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "server.ini");

        static readonly object sync = new object();
        static readonly List<CPlugin> plugins = new List<CPlugin>();
        static readonly List<ServerClient> clients = new List<ServerClient>();
        static readonly List<string> items = new List<string> { "none" };
        static Dictionary<string, Dictionary<string, string>> config;

        // Creates each public non-abstract CPlugin in the given DLLs, then runs OnServerLoad on each.
        // Plug-ins hold pool threads in their loops and sleeps, so the pool keeps spare threads ready.
        public static void LoadPlugins(IEnumerable<string> dlls)
        {
            ThreadPool.SetMinThreads(64, 64);
            foreach (string dll in dlls.OrderBy(d => Path.GetFileName(d), StringComparer.OrdinalIgnoreCase))
            {
                foreach (Type type in Assembly.LoadFrom(dll).GetExportedTypes())
                {
                    if (type.IsSubclassOf(typeof(CPlugin)) && !type.IsAbstract)
                    {
                        plugins.Add((CPlugin)Activator.CreateInstance(type));
                    }
                }
            }
            foreach (CPlugin plugin in plugins)
            {
                plugin.OnServerLoad();
            }
        }

        public static ServerClient Connect(string name, Teams team)
        {
            ServerClient client;
            lock (sync)
            {
                client = new ServerClient { ClientNum = clients.Count, Name = name, Team = team, XUID = (0x110000100000000L + clients.Count).ToString("x16") };
                clients.Add(client);
            }
            foreach (CPlugin plugin in plugins)
            {
                plugin.OnPlayerConnect(client);
            }
            return client;
        }

        public static void Spawn(ServerClient client)
        {
            client.Other.Health = 100;
            foreach (CPlugin plugin in plugins)
            {
                plugin.OnPlayerSpawned(client);
            }
        }

        // The line shows in chat only if no plug-in returned ChatNone.
        public static void Say(ServerClient client, string message)
        {
            bool show = true;
            foreach (CPlugin plugin in plugins)
            {
                if (plugin.OnSay(message, client) == ChatType.ChatNone)
                {
                    show = false;
                }
            }
            if (show)
            {
                Print("chat", null, client.Name + ": " + message);
            }
        }

        // Each plug-in is given the damage that the one before returned; at 0 health or below the victim dies.
        public static void Damage(ServerClient attacker, ServerClient victim, string weapon, int damage)
        {
            if (victim.Other.Health <= 0)
            {
                Console.WriteLine(victim.Name + " is not alive");
                return;
            }
            foreach (CPlugin plugin in plugins)
            {
                damage = plugin.OnPlayerDamaged(attacker, victim, weapon, damage);
            }
            victim.Other.Health -= damage;
            if (victim.Other.Health <= 0)
            {
                attacker.Stats.Kills++;
                victim.Stats.Deaths++;
                Print("kill", null, attacker.Name + " killed " + victim.Name + " with " + weapon);
            }
        }

        public static ServerClient Find(string name)
        {
            return Clients().FirstOrDefault(c => c.Name == name);
        }

        public static ServerClient ClientByNum(int num)
        {
            return Clients()[num];
        }

        public static List<ServerClient> Clients()
        {
            lock (sync)
            {
                return new List<ServerClient>(clients);
            }
        }

        // One stable number per weapon or perk name.
        public static int Item(string name)
        {
            lock (sync)
            {
                if (!items.Contains(name))
                {
                    items.Add(name);
                }
                return items.IndexOf(name);
            }
        }

        public static string ItemName(int item)
        {
            lock (sync)
            {
                return items[item];
            }
        }

        public static string Status(ServerClient c)
        {
            return c.ClientNum + " " + c.Name + " " + c.Team + " health " + c.Other.Health + " kills " + c.Stats.Kills + " deaths " + c.Stats.Deaths
                + " primary " + ItemName(c.Other.PrimaryWeapon) + " current " + ItemName(c.Other.CurrentWeapon) + " equipment " + ItemName(c.Other.Equipment) + " offhand " + ItemName(c.Other.OffhandWeapon)
                + " perks " + string.Join(",", c.Other.Perks.Select(ItemName))
                + " ammo " + c.Ammo.PrimaryAmmo + "/" + c.Ammo.PrimaryAmmoClip + " " + c.Ammo.SecondaryAmmo + "/" + c.Ammo.SecondaryAmmoClip + " " + c.Ammo.EquipmentAmmo + " " + c.Ammo.OffhandAmmo;
        }

        // A null client is everyone.
        public static void Print(string kind, ServerClient to, string text)
        {
            Console.WriteLine("[" + kind + " -> " + (to == null ? "all" : to.Name) + "] " + text.Replace("\n", "\\n"));
        }

        // INI sections and keys are case-insensitive; every write saves the whole file.
        public static string GetConfig(string section, string key, string def)
        {
            lock (sync)
            {
                string value;
                return Section(section).TryGetValue(key, out value) ? value : def;
            }
        }

        public static void SetConfig(string section, string key, string value)
        {
            lock (sync)
            {
                Section(section)[key] = value;
                File.WriteAllLines(ConfigPath, config.SelectMany(s => new[] { "[" + s.Key + "]" }.Concat(s.Value.Select(k => k.Key + "=" + k.Value))));
            }
        }

        static Dictionary<string, string> Section(string name)
        {
            if (config == null)
            {
                config = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);
                string section = "";
                foreach (string line in File.Exists(ConfigPath) ? File.ReadAllLines(ConfigPath) : new string[0])
                {
                    string l = line.Trim();
                    if (l.StartsWith("[") && l.EndsWith("]"))
                    {
                        section = l.Substring(1, l.Length - 2);
                    }
                    else if (l.Contains("="))
                    {
                        Section(section)[l.Substring(0, l.IndexOf('=')).Trim()] = l.Substring(l.IndexOf('=') + 1).Trim();
                    }
                }
            }
            Dictionary<string, string> keys;
            if (!config.TryGetValue(name, out keys))
            {
                keys = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                config[name] = keys;
            }
            return keys;
        }
    }
}
