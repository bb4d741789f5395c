/*
 * Stand-in for the game server's player and value types (Addon's ServerClient, Vector, Teams,
 * ChatType): plain state that the host and the plug-ins read and set.
 */
using System.Collections.Generic;

namespace Addon
{
    public enum Teams
    {
        Allies,
        Axis
    }

    public enum ChatType
    {
        ChatNone,
        ChatContinue
    }

    public class Vector
    {
        public float X, Y, Z;

        public Vector(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }
    }

    public class ServerClient
    {
        public int ClientNum;
        public string XUID;
        public string Name;
        public Teams Team;
        public float OriginX, OriginY, OriginZ;
        public ClientStats Stats = new ClientStats();
        public ClientOther Other = new ClientOther();
        public ClientAmmo Ammo = new ClientAmmo();
    }

    public class ClientStats
    {
        public int Kills, Deaths;
    }

    // Weapons and perks are the numbers that GetWeapon and GetPerk give; 0 is none.
    public class ClientOther
    {
        public int Health;
        public int PrimaryWeapon, CurrentWeapon, Equipment, OffhandWeapon;
        public readonly List<int> Perks = new List<int>();

        public void SetPerk(int Perk)
        {
            if (!Perks.Contains(Perk))
            {
                Perks.Add(Perk);
            }
        }

        public bool HasPerk(int Perk)
        {
            return Perks.Contains(Perk);
        }
    }

    public class ClientAmmo
    {
        public int PrimaryAmmo, PrimaryAmmoClip, SecondaryAmmo, SecondaryAmmoClip, EquipmentAmmo, OffhandAmmo;
    }
}
