/*
 * Stand-in for the game server's plug-in base class (Addon's CPlugin): the handlers that the host
 * calls, and the calls that plug-ins make, each handed on to the one Host of this process.
 */
using System.Collections.Generic;

namespace Addon
{
    public abstract class CPlugin
    {
        public virtual void OnServerLoad()
        {
        }

        public virtual void OnPlayerConnect(ServerClient Client)
        {
        }

        public virtual void OnPlayerSpawned(ServerClient Client)
        {
        }

        // Returns the damage to deal.
        public virtual int OnPlayerDamaged(ServerClient Attacker, ServerClient Victim, string Weapon, int Damage)
        {
            return Damage;
        }

        public virtual ChatType OnSay(string Message, ServerClient Client)
        {
            return ChatType.ChatContinue;
        }

        public string GetServerCFG(string Section, string Key, string Default)
        {
            return Host.GetConfig(Section, Key, Default);
        }

        public void SetServerCFG(string Section, string Key, string Value)
        {
            Host.SetConfig(Section, Key, Value);
        }

        // A null client prints to everyone.
        public void iPrintLn(string Message, ServerClient Client)
        {
            Host.Print("iPrintLn", Client, Message);
        }

        public void iPrintLnBold(string Message, ServerClient Client)
        {
            Host.Print("iPrintLnBold", Client, Message);
        }

        public void TellClient(int ClientNum, string Message, bool Flag)
        {
            Host.Print("TellClient", Host.ClientByNum(ClientNum), Message);
        }

        public void SetClientDvar(int ClientNum, string Dvar)
        {
            Host.Print("SetClientDvar", Host.ClientByNum(ClientNum), Dvar);
        }

        public List<ServerClient> GetClients()
        {
            return Host.Clients();
        }

        public int GetPerk(string Name)
        {
            return Host.Item(Name);
        }

        public int GetWeapon(string Name)
        {
            return Host.Item(Name);
        }

        public void PlaySoundAtOrigin(Vector Origin, string Sound)
        {
            Host.Print("PlaySoundAtOrigin", null, Sound + " at " + Origin.X + " " + Origin.Y + " " + Origin.Z);
        }
    }
}
