/*
 * Runs a points shop and kill-reward system for a zombie survival mode, as a CPlugin whose
 * overrides are driven by the host. OnServerLoad seeds default item prices into the server config.
 * OnPlayerSpawned creates each player's entries in six Hashtables keyed by XUID. OnPlayerDamaged
 * awards points, streak messages, perks and ability charges when a hit is lethal. OnSay matches
 * exact chat commands, reads prices from the config, checks the sender's balance and team, then
 * hands out weapons, perks, health or equipment and subtracts the cost. Multikill counting and the
 * timed rage effect run on thread-pool threads and share the same tables as the chat and damage
 * callbacks.
 */
using System;
using System.Collections;
using Addon;
using System.Threading;

namespace mw3zombie
{
    /// <summary>
    /// All per-player state lives in instance Hashtables, so it lasts only as long as this plugin
    /// object. None of it is written to the config.
    /// </summary>
    public class mw3shop : CPlugin
    {
    /// <summary>
    /// Seeds the price keys at load so that the chat commands in OnSay find a value for every item.
    /// OnSay itself never writes defaults.
    /// </summary>
    public override void OnServerLoad() {

		// Runs before any player can spawn or chat, so every price key already has a value when
		// OnSay reads it.
		setup();
	}

	/// <summary>
	/// Blocks the calling thread for AmountSec whole seconds, one 1000 ms sleep per step. With 0 it
	/// returns immediately. Calling it from a host callback would stall that callback for the whole
	/// wait.
	/// </summary>
	public static void SafeSleep(int AmountSec)
	{
			// The loop stops on exact equality with AmountSec, so the count must be reached by
			// stepping up from 0 one at a time.
			for (int i = 0; i != AmountSec; i++) {
			Thread.Sleep(1000);
			}
	
       
	}

        /// <summary>
        /// Spendable balance per XUID, stored as boxed ints. It is created at first spawn and never
        /// reset here, so it carries over between lives. Kills add 100, a killed Axis victim gets
        /// 15, !dp adds 100, one !sa outcome adds 200, and every purchase subtracts its price.
        /// </summary>
        Hashtable Points = new Hashtable();
        /// <summary>
        /// Kill count for the current life only. OnPlayerSpawned sets it to 0 each time.
        /// unrealTournament and checkClientAward read it, and it differs from the host's
        /// Client.Stats.Kills, which specialAbility uses.
        /// </summary>
        Hashtable Kills = new Hashtable();
        /// <summary>
        /// Short-lived counter used by multikill to detect kills close together in time. It is
        /// changed from thread-pool threads, so writes lock on this table.
        /// </summary>
        Hashtable MKill = new Hashtable();
        /// <summary>
        /// Maximum health for a zombie (Axis) player. It starts at 150 and rises by 50 for each
        /// !health purchase. It is not reset at spawn, so the raised value is reapplied on every
        /// later Axis spawn.
        /// </summary>
        Hashtable ZHP = new Hashtable();
        /// <summary>
        /// Special-ability charge. A milestone adds 10, using !sa sets it to 1, and spawning resets
        /// it to 0. Example: reach 5 and 10 kills unused and it holds 20; after !sa it holds 1;
        /// reaching 15 kills makes it 11, which is usable again because the test is &gt; 1.
        /// </summary>
        Hashtable sa = new Hashtable();
        /// <summary>
        /// Firestorm charge with the same rules as sa. It gains 10 at the 14-kill milestone, is set
        /// to 1 by !firestorm, and goes back to 0 at spawn.
        /// </summary>
        Hashtable fs = new Hashtable();

        /// <summary>
        /// Writes a default price for each shop key in the "MW3SHOP" section, but only when the
        /// stored value comes back as an empty string. Any price an admin has already set is kept.
        /// Each key is checked on its own, so adding an item needs its own check-and-set pair here
        /// and a matching read in OnSay.
        /// </summary>
        private void setup() {
            // The third argument is passed as the fallback, and an empty result is treated as "not
            // configured yet".
            if (GetServerCFG("MW3SHOP","barrettCost", "") == "")
            {
                SetServerCFG("MW3SHOP","barrettCost","900");
            }
            if (GetServerCFG("MW3SHOP","ammoCost","") == "")
            {
                SetServerCFG("MW3SHOP", "ammoCost", "100");
            }
            if (GetServerCFG("MW3SHOP", "scarCost", "") == "")
            {
                SetServerCFG("MW3SHOP", "scarCost", "550");
            }
            if (GetServerCFG("MW3SHOP", "mk14Cost", "") == "")
            {
                SetServerCFG("MW3SHOP", "mk14Cost", "650");
            }
            if (GetServerCFG("MW3SHOP", "acrCost", "") == "")
            {
                SetServerCFG("MW3SHOP", "acrCost", "650");
            }
            if (GetServerCFG("MW3SHOP", "fadCost", "") == "")
            {
                SetServerCFG("MW3SHOP", "fadCost", "700");
            }
            if (GetServerCFG("MW3SHOP", "m16Cost", "") == "")
            {
                SetServerCFG("MW3SHOP", "m16Cost", "500");
            }
            if (GetServerCFG("MW3SHOP", "ak47Cost", "") == "")
            {
                SetServerCFG("MW3SHOP", "ak47Cost", "760");
            }
            if (GetServerCFG("MW3SHOP", "m4Cost", "") == "")
            {
                SetServerCFG("MW3SHOP", "m4Cost", "800");
            }
            if (GetServerCFG("MW3SHOP", "mg36Cost", "") == "")
            {
                SetServerCFG("MW3SHOP", "mg36Cost", "850");
            }
            if (GetServerCFG("MW3SHOP", "sa80Cost", "") == "")
            {
                SetServerCFG("MW3SHOP", "sa80Cost", "700");
            }
            if (GetServerCFG("MW3SHOP", "cm901Cost", "") == "")
            {
                SetServerCFG("MW3SHOP", "cm901Cost", "650");
            }
            if (GetServerCFG("MW3SHOP", "g36Cost", "") == "")
            {
                SetServerCFG("MW3SHOP", "g36Cost", "700");
            }
            if (GetServerCFG("MW3SHOP", "rsassCost", "") == "")
            {
                SetServerCFG("MW3SHOP", "rsassCost", "750");
            }
            if (GetServerCFG("MW3SHOP", "rpgCost", "") == "")
            {
                SetServerCFG("MW3SHOP", "rpgCost", "1010");
            }
            if (GetServerCFG("MW3SHOP", "xm25Cost", "") == "")
            {
                SetServerCFG("MW3SHOP", "xm25Cost", "910");
            }
            if (GetServerCFG("MW3SHOP", "spasCost", "") == "")
            {
                SetServerCFG("MW3SHOP", "spasCost", "510");
            }
            if (GetServerCFG("MW3SHOP", "usasCost", "") == "")
            {
                SetServerCFG("MW3SHOP", "usasCost", "550");
            }
            if (GetServerCFG("MW3SHOP", "aa12Cost", "") == "")
            {
                SetServerCFG("MW3SHOP", "aa12Cost", "650");
            }
            if (GetServerCFG("MW3SHOP", "strikerCost", "") == "")
            {
                SetServerCFG("MW3SHOP", "strikerCost", "580");
            }
            if (GetServerCFG("MW3SHOP", "modelCost", "") == "")
            {
                SetServerCFG("MW3SHOP", "modelCost", "700");
            }
            if (GetServerCFG("MW3SHOP", "as50Cost", "") == "")
            {
                SetServerCFG("MW3SHOP", "as50Cost", "850");
            }
            if (GetServerCFG("MW3SHOP", "l96a1Cost", "") == "")
            {
                SetServerCFG("MW3SHOP", "l96a1Cost", "950");
            }
            if (GetServerCFG("MW3SHOP", "msrCost", "") == "")
            {
                SetServerCFG("MW3SHOP", "msrCost", "1100");
            }
            if (GetServerCFG("MW3SHOP", "dragCost", "") == "")
            {
                SetServerCFG("MW3SHOP", "dragCost", "700");
            }
            if (GetServerCFG("MW3SHOP", "pechCost", "") == "")
            {
                SetServerCFG("MW3SHOP", "pechCost", "900");
            }
            if (GetServerCFG("MW3SHOP", "mk46Cost", "") == "")
            {
                SetServerCFG("MW3SHOP", "mk46Cost", "850");
            }
            if (GetServerCFG("MW3SHOP", "m60Cost", "") == "")
            {
                SetServerCFG("MW3SHOP", "m60Cost", "990");
            }
            if (GetServerCFG("MW3SHOP", "ump45Cost", "") == "")
            {
                SetServerCFG("MW3SHOP", "ump45Cost", "300");
            }
            if (GetServerCFG("MW3SHOP", "pp90m1Cost", "") == "")
            {
                SetServerCFG("MW3SHOP", "pp90m1Cost", "450");
            }
            if (GetServerCFG("MW3SHOP", "p90Cost", "") == "")
            {
                SetServerCFG("MW3SHOP", "p90Cost", "500");
            }
            if (GetServerCFG("MW3SHOP", "m9Cost", "") == "")
            {
                SetServerCFG("MW3SHOP", "m9Cost", "400");
            }
            if (GetServerCFG("MW3SHOP", "mp7Cost", "") == "")
            {
                SetServerCFG("MW3SHOP", "mp7Cost", "650");
            }
            if (GetServerCFG("MW3SHOP", "mp5Cost", "") == "")
            {
                SetServerCFG("MW3SHOP", "mp5Cost", "500");
            }
            // The _Z keys are the zombie-side prices for cold blooded and stalker. They are kept
            // apart from the human prices CBCost and StalkerCost, so the two teams can be charged
            // differently for the same perk.
            if (GetServerCFG("MW3SHOP", "Stalker_ZCost", "") == "")
            {
                SetServerCFG("MW3SHOP", "Stalker_ZCost", "200");
            }
            if (GetServerCFG("MW3SHOP", "CB_ZCost", "") == "")
            {
                SetServerCFG("MW3SHOP", "CB_ZCost", "250");
            }
            if (GetServerCFG("MW3SHOP", "StalkerCost", "") == "")
            {
                SetServerCFG("MW3SHOP", "StalkerCost", "300");
            }
            if (GetServerCFG("MW3SHOP", "BACost", "") == "")
            {
                SetServerCFG("MW3SHOP", "BACost", "400");
            }
            if (GetServerCFG("MW3SHOP", "CBCost", "") == "")
            {
                SetServerCFG("MW3SHOP", "CBCost", "500");
            }

            if (GetServerCFG("MW3SHOP", "BECost", "") == "")
            {
                SetServerCFG("MW3SHOP", "BECost", "300");
            }
            if (GetServerCFG("MW3SHOP", "ScavengerCost", "") == "")
            {
                SetServerCFG("MW3SHOP", "ScavengerCost", "300");
            }

            if (GetServerCFG("MW3SHOP", "FRCost", "") == "")
            {
                SetServerCFG("MW3SHOP", "FRCost", "500");
            }

            if (GetServerCFG("MW3SHOP", "FMCost", "") == "")
            {
                SetServerCFG("MW3SHOP", "FMCost", "450");
            }

            if (GetServerCFG("MW3SHOP", "TKCost", "") == "")
            {
                SetServerCFG("MW3SHOP", "TKCost", "200");
            }
            // Zombie-only items start here. The EMP grenade and throwing knife are sold only in
            // the Axis branch of OnSay.
            if (GetServerCFG("MW3SHOP", "EmpGrenadeCost", "") == "")
            {
                SetServerCFG("MW3SHOP", "EmpGrenadeCost", "200");
            }
            // Price of one +50 step of zombie maximum health. The !health handler charges it once
            // per step.
            if (GetServerCFG("MW3SHOP", "ZHPCost", "") == "")
            {
                SetServerCFG("MW3SHOP", "ZHPCost", "120");
            }
            // Claymore price. It is sold to humans and listed under !expl along with the rpg and
            // xm25.
            if (GetServerCFG("MW3SHOP", "claymoreCost", "") == "")
            {
                SetServerCFG("MW3SHOP", "claymoreCost", "420");
            }



        }


        /// <summary>
        /// Rewards are given on the hit that would kill: the damage must reach the victim's current
        /// health, the players must be on different teams, and the XUIDs must differ so self-damage
        /// never counts. The return value is the damage handed back to the host. It is Damage
        /// unchanged except on the listed scar weapon names, where it becomes 0.
        /// </summary>
        public override int OnPlayerDamaged(ServerClient Attacker, ServerClient Victim, string Weapon, int Damage)
        {
            // The lethal test compares against health before the hit is applied. Example: a victim
            // at 100 health hit for 100 or more passes; a hit for 99 does not.
            if (Damage >= Victim.Other.Health && Attacker.Team != Victim.Team && Victim.XUID != Attacker.XUID)
            {
                // Casting a missing Hashtable entry to int throws. If the attacker has never
                // spawned, the exception stops the rewards partway and the catch below only
                // reports the message.
                try
                {
                    // The kill reward is a flat 100 points. Kills is raised before the streak and
                    // award checks below, so those checks see the count that includes this kill.
                    Points[Attacker.XUID] = (int)Points[Attacker.XUID] + 100;
                    Kills[Attacker.XUID] = (int)Kills[Attacker.XUID] + 1;
                    iPrintLnBold("^5Currently you have ^1" + Points[Attacker.XUID] + "^5 points", Attacker);

                    // Queues multikill on the thread pool, so its 90 ms sleep never delays this
                    // damage callback.
                    domk(Attacker);
                    // Runs for both teams, unlike the streak and award calls below.
                    specialAbility(Attacker);
                    // One sound plays at the victim's position and one at the attacker's, using
                    // positions read at the moment of the hit.
                    PlaySoundAtOrigin(new Vector(Victim.OriginX, Victim.OriginY, Victim.OriginZ), "freefall_death");
                    PlaySoundAtOrigin(new Vector(Attacker.OriginX, Attacker.OriginY, Attacker.OriginZ), "mp_killconfirm_tags_pickup");
                    // Streak announcements and kill awards are limited to Allies, the human side.
                    // Zombie attackers still get points and ability charges above.
                    if (Attacker.Team == Teams.Allies)
                    {
                        unrealTournament(Attacker);
                        // The award is chosen from this life's Kills value, so thresholds such as
                        // 5 or 30 must be reached without dying.
                        checkClientAward(Attacker, (int)Kills[Attacker.XUID]);
                    }
                    // Exact string match on four name spellings of the same weapon with the same
                    // attachments. Points, kills and messages above have already been granted by
                    // the time Damage is zeroed.
                    if (Weapon == "iw5_scar_reflex_xmags" || Weapon == "iw5_scar_mp_reflex_xmags" || Weapon == "iw5_scar_mp_xmags_reflex" || Weapon == "iw5_scar_xmags_reflex")
                    {
                        iPrintLnBold("^1Please do not shoot.. this is mod bug..", Attacker);
                        Damage = 0;
                       
                    }
                    // The +15 goes to the victim, not the attacker: an Axis player who takes a
                    // lethal hit earns 15 points. It needs the victim's Points entry, which exists
                    // only after that victim has spawned.
                    if (Victim.Team == Teams.Axis)
                    {
                        iPrintLnBold("^2+15 points", Victim);
                        Points[Victim.XUID] = (int)Points[Victim.XUID] + 15;
                    }

                }
                catch (System.Exception e)
                {
                    // Errors go only to the attacker, as a console-style line carrying the
                    // exception message. The damage value still returns normally below.
                    iPrintLn("[^1DEV^7]: " + e.Message, Attacker);
                }
            }
            return Damage;
        }

        /// <summary>
        /// Grants ability charges when the host's Client.Stats.Kills equals exactly 5, 10, 14 or
        /// 15. Because the tests are equality checks, each milestone pays once, on the call where
        /// the count has that value. Stats.Kills is not reset by OnPlayerSpawned, while sa and fs
        /// are, so a charge earned in one life is lost at the next spawn.
        /// </summary>
        private void specialAbility(ServerClient Client)
        {
            if (Client.Stats.Kills == 5)
            {
                iPrintLnBold("^3Special Ability ^5ready to use! ^1Type ^4!sa^1 to activate!", Client);
                iPrintLn(Client.Name + " ^2HAVE EARNED SPECIAL ABILITY", null);
                // Adds rather than sets, so unused charges stack. Two milestones without a !sa in
                // between give 20.
                sa[Client.XUID] = (int)sa[Client.XUID] + 10;
            }
            if (Client.Stats.Kills == 10)
            {
                iPrintLnBold("^3Special Ability ^5ready to use! ^1Type ^4!sa^1 to activate!", Client);
                iPrintLn(Client.Name + " ^2HAVE EARNED SPECIAL ABILITY", null);
                sa[Client.XUID] = (int)sa[Client.XUID] + 10;
            }
            // Kill 14 is the only firestorm milestone. !firestorm also needs Stats.Kills of at
            // least 13, so this charge is what actually unlocks it.
            if (Client.Stats.Kills == 14)
            {
                iPrintLnBold("^3You've earned ^2FIRESTORM. ^3Type ^1!firestorm ^3to call ^2FIRESTORM.", Client);
                iPrintLn(Client.Name + " ^2HAVE EARNED ^1FIRESTORM", null);
                fs[Client.XUID] = (int)fs[Client.XUID] + 10;
            }
            if (Client.Stats.Kills == 15)
            {
                iPrintLnBold("^3Special Ability ^5ready to use! ^1Type ^4!sa^1 to activate!", Client);
                iPrintLn(Client.Name + " ^2HAVE EARNED SPECIAL ABILITY", null);
                sa[Client.XUID] = (int)sa[Client.XUID] + 10;
            }
        }

        /// <summary>
        /// Announces kill streaks from this life's Kills count at fixed values (2, 4, 8, 12, 14,
        /// 18, 24, 25, 30, 35). Each is an exact match, so every message fires once per life as the
        /// count passes through it. The null client is used throughout for these messages about the
        /// player, unlike the personal messages elsewhere.
        /// </summary>
        private void unrealTournament(ServerClient client)
        {
            // Only the 4-kill check is chained with else. The other checks are separate ifs, which
            // behaves the same because a count can equal only one threshold.
            if ((int)Kills[client.XUID] == 2)
            {
                iPrintLn(client.Name + " ^3is on ^1KILLING SPREE", null);
                iPrintLnBold(client.Name + " ^3is on ^1KILLING SPREE", null);
            }
            else if ((int)Kills[client.XUID] == 4)
            {
                iPrintLn(client.Name + " ^3is on ^1RAMPAGE SPREE!", null);
                iPrintLnBold(client.Name + " ^3is on ^1RAMPAGE SPREE!", null);
            }
            if ((int)Kills[client.XUID] == 8)
            {
                iPrintLn(client.Name + " ^3is on DOMINATING SPREE!", null);
                iPrintLnBold(client.Name + " ^3is on DOMINATING SPREE!", null);
            }
            if ((int)Kills[client.XUID] == 12)
            {
                iPrintLn(client.Name + " ^3is on ^1UNSTOPPABLE Spree!", null);
                iPrintLnBold(client.Name + " ^3is on ^1UNSTOPPABLE Spree!", null);
            }
            if ((int)Kills[client.XUID] == 14)
            {
                iPrintLn(client.Name + " ^3is on ^1MONSTER SPREE!", null);
                iPrintLnBold(client.Name + " ^3is on ^1MONSTER SPREE!", null);
            }
            if ((int)Kills[client.XUID] == 18)
            {
                iPrintLn(client.Name + " ^3is on ^1MEGA Spree!", null);
                iPrintLnBold(client.Name + " ^3is on ^1MEGA Spree!", null);
            }
            if ((int)Kills[client.XUID] == 24)
            {
                iPrintLn(client.Name + " ^3is a WICKED sick!", null);
                iPrintLnBold(client.Name + " ^3is a WICKED sick!", null);
            }
            if ((int)Kills[client.XUID] == 25)
            {
                iPrintLn(client.Name + " ^3is on ^1GOD LIKE!", null);
                iPrintLnBold(client.Name + " ^3is on ^1GOD LIKE!", null);
            }
            if ((int)Kills[client.XUID] == 30)
            {
                iPrintLn(client.Name + " ^3is on ^1HOLY SHIT spree!", null);
                iPrintLnBold(client.Name + " ^3is on ^1HOLY SHIT spree!", null);
            }
            if ((int)Kills[client.XUID] == 35)
            {
                iPrintLn(client.Name + " ^3is on ^1Zombie Master Killer Spree!", null);
                iPrintLnBold(client.Name + " ^3is on ^1Zombie Master Killer Spree!", null);
            }

        }

        /// <summary>
        /// Gives a reward when this life's kill count is exactly 5, 10, 20 or 30. At 5 and 10 it
        /// adds a perk. At 20 and 30 it replaces the primary weapon, so whatever was bought before
        /// is dropped.
        /// </summary>
        private void checkClientAward(ServerClient Client, int kills)
        {
            if (kills == 5)
            {
                iPrintLnBold("^4You have earned ^1Fast Reload ^4perk! [^3Award^4]", Client);
                // SetPerk is given the numeric id that GetPerk returns for the perk name. The same
                // pair is used for every perk in this class.
                Client.Other.SetPerk(GetPerk("specialty_fastreload"));
            }
            if (kills == 10)
            {
                iPrintLnBold("^4You have earned ^1Cold blooded ^4perk! [^3Award^4]", Client);
                Client.Other.SetPerk(GetPerk("specialty_coldblooded"));

            }
            if (kills == 20)
            {
                iPrintLnBold("^4You have earned ^1EPIC MP7 ^4weapon! [^3Award^4]", Client);
                // A weapon name with attachment suffixes is resolved to an id. That id is then
                // written as both the primary and the current weapon, so the player holds it at
                // once.
                int mp7 = GetWeapon("iw5_mp7_mp_camo10_reflexsmg_rof");
                Client.Other.PrimaryWeapon = mp7;
                Client.Other.CurrentWeapon = mp7;
            }

            if (kills == 30)
            {
                iPrintLnBold("^4You have earned ^1WALKING AC130^4! [^3Award^4]", Client);
                // The reward weapon is looked up by the name ac130_25mm_mp and is set as the held
                // primary, like the MP7 at 20 kills.
                int ac = GetWeapon("ac130_25mm_mp");
                Client.Other.PrimaryWeapon = ac;
                Client.Other.CurrentWeapon = ac;
            }
        }

        /// <summary>
        /// Left empty. All per-player entries are created in OnPlayerSpawned instead, so a
        /// connected player who has not spawned has no table entries.
        /// </summary>
        public override void OnPlayerConnect(ServerClient Client)
        {
        }

        /// <summary>
        /// Creates missing entries first, then resets the per-life counters. Hashtable.Add throws
        /// on an existing key, so each Add is guarded by a null lookup. Points and ZHP are only
        /// created, never reset, which keeps the balance and the bought zombie health across lives.
        /// </summary>
        public override void OnPlayerSpawned(ServerClient Client)
        {

            if (Points[Client.XUID] == null) Points.Add(Client.XUID, 0);
            if (Kills[Client.XUID] == null) Kills.Add(Client.XUID, 0);
            if (MKill[Client.XUID] == null) MKill.Add(Client.XUID, 0);
            if (ZHP[Client.XUID] == null) ZHP.Add(Client.XUID, 150);
            if (sa[Client.XUID] == null) sa.Add(Client.XUID, 0);
            if (fs[Client.XUID] == null) fs.Add(Client.XUID, 0);
            // These four are reset on every spawn, including the first, right after the Adds
            // above.
            Kills[Client.XUID] = 0;
            MKill[Client.XUID] = 0;
            sa[Client.XUID] = 0;
            fs[Client.XUID] = 0;
            // Only zombies get the stored maximum health applied. Humans keep whatever health the
            // host gives them at spawn.
            if (Client.Team == Teams.Axis)
            {
                // ZHP holds at least 150 here, because the Add above runs before this line for a
                // first spawn.
                Client.Other.Health = (int)ZHP[Client.XUID];
            }
        }
        /// <summary>
        /// Hands the kill to a thread-pool work item, so the multikill window can sleep without
        /// blocking the damage callback.
        /// </summary>
        private void domk(ServerClient Client)
        {
            ThreadPool.QueueUserWorkItem(multikill, Client);
        }


        /// <summary>
        /// Each kill increments the counter, waits 90 ms, then clears it. A kill whose increment
        /// lands while an earlier kill's window is still open sees a count above 1 and is
        /// announced. Example: kills at 0 ms and 50 ms; the second sees 2 and prints "2 kills"; the
        /// first clears the count at 90 ms and the second clears it again at 140 ms.
        /// </summary>
        private void multikill(object arg)
        {
            ServerClient Client = (ServerClient)arg;
            // The lock serializes the read-modify-write, so concurrent work items for simultaneous
            // kills do not lose an increment.
            lock (MKill) MKill[Client.XUID] = (int)MKill[Client.XUID] + 1;
            // The value is read again outside the lock, so it can already include increments from
            // later kills.
            if((int)MKill[Client.XUID] > 1)
            {
                iPrintLn(Client.Name + " ^3have got ^1multikill ^3with ^5" + MKill[Client.XUID] + " ^3kills!", null);
            }
            Thread.Sleep(90);
            // Sets the counter to zero rather than subtracting one. Whichever window ends first
            // ends the run for everyone, however many kills are still pending.
            lock (MKill) MKill[Client.XUID] = 0;

        }


        /// <summary>
        /// Runs ragemode on a pool thread because it sleeps for more than 23 seconds in total.
        /// </summary>
        private void activateRage(ServerClient Client)
        {
            ThreadPool.QueueUserWorkItem(ragemode, Client);
        }

        /// <summary>
        /// Applies a visual tint through a new mw3zombie helper object and makes sure the player
        /// has fast reload. It then waits and restores a second set of visual values. The sleeps
        /// add up to 2000 + 1500 + 20000 + 100 = 23,600 ms on the pool thread. Fast reload is not
        /// removed at the end, so the perk outlasts the effect.
        /// </summary>
        private void ragemode(object arg)
        {
            ServerClient Client = (ServerClient)arg;
            // A new mw3zombie instance is created on every activation, only to call its tweak
            // methods for this client.
            mw3zombie SPA = new mw3zombie();

            // The same call with other arguments at the end reverts this tint. A change to one
            // call usually needs a matching change to the other.
            SPA.setGlowTweaks(Client, "1", "0.99", "0.65", "0.36", "0");
            SPA.setFilmTweaks(Client, "1", "0", "0.9525", "1.0707 1.0679 0.9181", "1.0074 0.6901 0.3281", "0.1443", "1.43801");

            int fastReload = GetPerk("specialty_fastreload");
            // Sets the perk only if the player lacks it, so an owned fast reload stays untouched.
            if (!Client.Other.HasPerk(fastReload))
            {
                Client.Other.SetPerk(fastReload);
            }

            Thread.Sleep(2000);
            iPrintLnBold("^1Your prize perks are ^4fast reload ^1and ^4bullet accuracy", Client);
            Thread.Sleep(1500);
            // The 20-second sleep below matches this message. The time before the message is not
            // counted in it.
            iPrintLnBold("^120 Seconds left, your special perks will be turn off.", Client);
            Thread.Sleep(20000);
            iPrintLnBold("^2Special powers are disabled...", Client);
            SPA.setGlowTweaks(Client, "1", "0.5", "0", "1", "5");
            SPA.setFilmTweaks(Client, "1", "0", "0", "0.5 0.75 0.97", "0.7 0.85 1", "-0.0577349", "1.2");
            Thread.Sleep(100);

        }

        /// <summary>
        /// Handles chat commands by exact, case-sensitive string equality on the whole message. A
        /// handled command returns ChatType.ChatNone. Anything unmatched, some info commands that
        /// do not return, and any exception reach the final ChatType.ChatContinue. Purchases follow
        /// one pattern: parse the price, refuse if the balance is lower, otherwise grant the item
        /// and subtract the price.
        /// </summary>
        public override ChatType OnSay(string Message, ServerClient Client)
        {
            try
            {
                // Read first and cast to int, so a sender with no Points entry (never spawned)
                // throws here. The silent catch then passes every message through, including
                // !z_info, until that player first spawns.
                int pts = (int)Points[Client.XUID];
                // Every price is read from the config on each chat message, even ordinary chat, so
                // a config change takes effect on the next message without a reload. The values
                // stay strings until a purchase converts one.
                string econst_empgrenadeCost = GetServerCFG("mw3shop", "EmpGrenadeCost", "");
                string econst_tkCost = GetServerCFG("mw3shop", "TKCost", "");
                string econst_fmCost = GetServerCFG("mw3shop", "FMCost", "");
                string econst_frCost = GetServerCFG("mw3shop", "FRCost", "");
                string econst_scaCost = GetServerCFG("mw3shop", "ScavengerCost", "");
                string econst_beCost = GetServerCFG("mw3shop", "BECost", "");
                string econst_cbCost = GetServerCFG("mw3shop", "CBCost", "");
                string econst_baCost = GetServerCFG("mw3shop", "BACost", "");
                string econst_stalCost = GetServerCFG("mw3shop", "StalkerCost", "");
                string econst_cbzCost = GetServerCFG("mw3shop", "CB_ZCost", "");
                string econst_stalzCost = GetServerCFG("mw3shop", "Stalker_ZCost", "");
                string econst_mp5Cost = GetServerCFG("mw3shop", "mp5Cost", "");
                string econst_mp7Cost = GetServerCFG("mw3shop", "mp7Cost", "");
                string econst_pm9Cost = GetServerCFG("mw3shop", "m9Cost", "");
                string econst_p90Cost = GetServerCFG("mw3shop", "p90Cost", "");
                string econst_pp90Cost = GetServerCFG("mw3shop", "pp90m1Cost", "");
                string econst_ump45Cost = GetServerCFG("mw3shop", "ump45Cost", "");
                string econst_m60Cost = GetServerCFG("mw3shop", "m60Cost", "");
                string econst_mk46Cost = GetServerCFG("mw3shop", "mk46Cost", "");
                string econst_pechCost = GetServerCFG("mw3shop", "pechCost", "");
                string econst_l86Cost = GetServerCFG("mw3shop", "sa80Cost", "");
                string econst_mg36Cost = GetServerCFG("mw3shop", "mg36Cost", "");
                string econst_m4Cost = GetServerCFG("mw3shop", "m4Cost", "");
                string econst_ak47Cost = GetServerCFG("mw3shop", "ak47Cost", "");
                string econst_m16Cost = GetServerCFG("mw3shop", "m16Cost", "");
                string econst_fadCost = GetServerCFG("mw3shop", "fadCost", "");
                string econst_acrCost = GetServerCFG("mw3shop", "acrCost", "");
                string econst_mk14Cost = GetServerCFG("mw3shop", "mk14Cost", "");
                string econst_scarCost = GetServerCFG("mw3shop", "scarCost", "");
                string econst_g36Cost = GetServerCFG("mw3shop", "g36Cost", "");
                string econst_cm901Cost = GetServerCFG("mw3shop", "cm901Cost", "");
                string econst_barretCOST = GetServerCFG("mw3shop", "barrettCost", "");
                string econst_rsassCost = GetServerCFG("mw3shop", "rsassCost", "");
                string econst_dragunovCost = GetServerCFG("mw3shop", "dragCost", "");
                string econst_msrCost = GetServerCFG("mw3shop", "msrCost", "");
                string econst_l96a1Cost = GetServerCFG("mw3shop", "l96a1Cost", "");
                string econst_as50Cost = GetServerCFG("mw3shop", "as50Cost", "");
                string econst_modelCost = GetServerCFG("mw3shop", "modelCost", "");
                string econst_strikerCost = GetServerCFG("mw3shop", "strikerCost", "");
                string econst_aa12Cost = GetServerCFG("mw3shop", "aa12Cost", "");
                string econst_usasCost = GetServerCFG("mw3shop", "usasCost", "");
                string econst_spasCost = GetServerCFG("mw3shop", "spasCost", "");
                string econst_xm25Cost = GetServerCFG("mw3shop", "xm25Cost", "");
                string econst_rpgCost = GetServerCFG("mw3shop", "rpgCost", "");
                string econst_ammoCost = GetServerCFG("mw3shop", "ammoCost", "");
                string econst_zHPCost = GetServerCFG("mw3shop", "zHPCost", "");
                string econst_claymoreCost = GetServerCFG("mw3shop", "claymoreCost", "");

                // Returns at once, before the team-specific blocks, so this works for both teams.
                if (Message == "!z_info")
                {
                    iPrintLnBold("^2This is zombie survival. Collect points to upgrade yourself!", Client);
                    return ChatType.ChatNone;
                }

                // Shows the stored zombie health followed by current health. There is no return,
                // so the message keeps being checked against the rest and ends with ChatContinue.
                if (Message == "!myhealth")
                {
                    iPrintLnBold(ZHP[Client.XUID] + " " + Client.Other.Health, Client);
                }
                // Needs at least 13 host-reported kills, the Allies team, and a firestorm charge
                // above 1. Any value of 0 or 1 takes the refusal branch. Because the milestone
                // sits at 14 kills and the charge resets at spawn, it is normally usable only
                // after reaching kill 14 in the current life.
                if (Message == "!firestorm")
                {
                    if (Client.Stats.Kills >= 13)
                    {
                        if (Client.Team == Teams.Allies)
                        {
                            if ((int)fs[Client.XUID] > 1)
                            {
                                // The charge drops to 1 before the firestorm starts. A later
                                // 14-kill milestone would make it 11 and usable again.
                                fs[Client.XUID] = 1;
                                // A new firestorm object is created for each use and started for
                                // this client. The 200 ms sleep that follows runs on the chat
                                // callback's thread.
                                firestorm storm = new firestorm();
                                storm.firestormInit(Client);
                                Thread.Sleep(200);
                            }
                            else if ((int)fs[Client.XUID] <= 2)
                            {
                                iPrintLnBold("^1You can't use it now. You don't have enough special points!", Client);
                            }
                        }
                        else if (Client.Team == Teams.Axis)
                        {

                            iPrintLnBold("^1Not allowed for zombie. Will be added soon... ", Client);
                        }

                    }
                    else
                    {

                        iPrintLnBold("^1You can't activate special ability. You need to earn specific kills.", Client);
                    }
                    return ChatType.ChatNone;
                }
                // Needs at least 5 host-reported kills, Allies, and an sa charge above 1. One use
                // spends the whole charge by setting it to 1, whether it held 10 or 30.
                if (Message == "!sa")
                {
                    if (Client.Stats.Kills >= 5)
                    {
                        if (Client.Team == Teams.Allies)
                        {
                            if ((int)sa[Client.XUID] > 1)
                            {
                                sa[Client.XUID] = 1;
                                // Random.Next's upper bound is exclusive, so this picks one of the
                                // four cases 1 to 4. A new Random is made for each use.
                                switch (new System.Random().Next(1, 5))
                                {
                                    case 1:
                                        iPrintLnBold("^1Your random ^3special ability ^1is: Free ammo!", Client);
                                        // Sets both weapons to 5 reserve and 80 in the clip, which
                                        // can lower ammo the player already had.
                                        Client.Ammo.PrimaryAmmo = 5;
                                        Client.Ammo.PrimaryAmmoClip = 80;
                                        Client.Ammo.SecondaryAmmo = 5;
                                        Client.Ammo.SecondaryAmmoClip = 80;
                                        break;
                                    case 2:
                                        iPrintLnBold("^1Your random ^3special ability ^1is: Fast Soldier for 30 seconds!", Client);
                                        // Queues the timed ragemode effect on the pool, so this
                                        // chat call returns at once.
                                        activateRage(Client);
                                        break;
                                    case 3:
                                        iPrintLnBold("^1Your random ^3special ability ^1is: 2x Health!", Client);
                                        // Sets health to a fixed 200 rather than doubling the
                                        // current value.
                                        Client.Other.Health = 200;
                                        break;
                                    case 4:
                                        iPrintLnBold("^1Your random ^3special ability ^1is: +200 points!", Client);
                                        // The only !sa outcome that changes the balance. It adds
                                        // 200 points with no cap.
                                        Points[Client.XUID] = (int)Points[Client.XUID] + 200;
                                        break;
                                }
                            }
                            else if ((int)sa[Client.XUID] <= 2)
                            {
                                iPrintLnBold("^1You can't use it now. You don't have enough special points!", Client);
                            }
                        }
                        else if (Client.Team == Teams.Axis)
                        {

                            iPrintLnBold("^1Not allowed for zombie. Will be added soon... ", Client);
                        }

                    }
                    else
                    {

                        iPrintLnBold("^1You can't activate special ability. You need to earn specific kills.", Client);
                    }
                    return ChatType.ChatNone;
                }
                // Like !myhealth, this info command falls through without returning, so its result
                // is ChatContinue.
                if (Message == "!tut")
                {
                    iPrintLnBold("^2This is Shop system for ^1XZombie^2. ^3Type ^1!shop^3 to show shop.", Client);

                }
                // Prints the balance read at the top of the method, taken before any change in
                // this call.
                if (Message == "!mypoints")
                {
                    iPrintLnBold("^2YOUR POINTS: " + pts, Client);
                }
                if (Message == "!credits")
                {
                    iPrintLnBold("^2Created by TelvoVan. ^3Visit ^1itsmods.com ^3for more mods and fun!", Client);
                }
                // Adds 100 points to the sender with no price, team check or limit. The inner
                // catch only reports cast failures, but the read at the top has already made sure
                // the entry exists.
                if (Message == "!dp")
                {
                    try
                    {
                        Points[Client.XUID] = (int)Points[Client.XUID] + 100;
                        iPrintLnBold("^5Currently you have ^1" + Points[Client.XUID] + "^5 points", Client);
                    }
                    catch (System.Exception e)
                    {
                        iPrintLn("[^1DEV^7]: " + e.Message, Client);
                    }
                    return ChatType.ChatNone;
                }
                // Shows each team its own menu. A human gets it through TellClient by client
                // number, while a zombie gets a one-line price list.
                if (Message == "!shop")
                {
                    if (Client.Team == Teams.Allies)
                    {
                        TellClient(Client.ClientNum, "^1!weapons^7 - ^3shows weapon list\n^1!perks^7 - ^3shows perk list", true);
                    }
                    if (Client.Team == Teams.Axis)
                    {
                        iPrintLnBold("^3!empgrenade ^2[" + econst_empgrenadeCost + "]^7|^3!throwing_knife ^2[" + econst_tkCost + "]^7|^3!health ^2[" + econst_zHPCost + "]", Client);
                    }
                    return ChatType.ChatNone;
                }
                // Only the category list for humans. Zombies get a refusal, because weapons are
                // sold only in the Allies block below.
                if (Message == "!weapons")
                {
                    if (Client.Team == Teams.Allies)
                    {
                        iPrintLnBold("!smg^7-^2SMGs^7|^3!lmg^7-^2LMGs^7|^3!assault^7-^2Assaults^7|^3!snipe^7-^2Snipers^7|^3!shotguns^7-^2Shotguns^7|^3!expl^7-^2Explosives", Client);
                    }
                    if (Client.Team == Teams.Axis)
                    {
                        iPrintLnBold("^1You can't use it", Client);
                    }
                    return ChatType.ChatNone;
                }
                // Lists perk prices by team. Humans see seven perks and zombies see cold blood and
                // stalker at their separate _Z prices.
                if (Message == "!perks")
                {
                    if (Client.Team == Teams.Allies)
                    {
                        iPrintLnBold("!fastermelee^2[" + econst_fmCost + "]^7|^3!fastreload^2[" + econst_frCost + "]^7|^3!scavenger^2[" + econst_scaCost + "]^7|^3!blindeye^2[" + econst_beCost + "]^7|^3!coldblood^2[" + econst_cbCost + "]^7|^3!bulletaccuracy^2[" + econst_baCost + "]^7|^3!stalker^2[" + econst_stalCost + "]", Client);
                    }
                    if (Client.Team == Teams.Axis)
                    {
                        iPrintLnBold("^1For infected:^7|^3!coldblood ^2[" + econst_cbzCost + "]^7|^3!stalker ^2[" + econst_stalzCost + "]^3", Client);
                    }
                    return ChatType.ChatNone;
                }
                // The category listings here and below have no team check, so zombies can view
                // weapon prices too. Buying is still gated by the team blocks that follow.
                if (Message == "!smg")
                {
                    iPrintLnBold("^3!mp5^2[" + econst_mp5Cost + "]^7|^3!mp7^2[" + econst_mp7Cost + "]^7|^3!pm9^2[" + econst_pm9Cost + "]^7|^3!p90^2[" + econst_p90Cost + "]^7|^3!pp90^2[" + econst_pp90Cost + "]^7|^3!ump45^2[" + econst_ump45Cost + "]", Client);
                    return ChatType.ChatNone;
                }
                if (Message == "!lmg")
                {
                    iPrintLnBold("^3!m60^2[" + econst_m60Cost + "]^7|^3!mk46^2[" + econst_mk46Cost + "]^7|^3!pech^2[" + econst_pechCost + "]^7|^3!l86^2[" + econst_l86Cost + "]^7|^3!mg36^2[" + econst_mg36Cost + "]", Client);
                    return ChatType.ChatNone;
                }
                if (Message == "!assault")
                {
                    iPrintLnBold("^3!m4^2[" + econst_m4Cost + "]^7|^3!ak47^2[" + econst_ak47Cost + "]^7|^3!m16^2[" + econst_m16Cost + "]^7|^3!fad^2[" + econst_fadCost + "]^7|^3!acr^2[" + econst_acrCost + "]^7|^3!mk14^2[" + econst_mk14Cost + "]^7|^3!scar^2[" + econst_scarCost + "]^7|^3!g36^2[" + econst_g36Cost + "]^7|^3!cm901^2[" + econst_cm901Cost + "]", Client);
                    return ChatType.ChatNone;
                }
                if (Message == "!snipe")
                {
                    iPrintLnBold("^3!barret^2[" + econst_barretCOST + "]^7|^3!rsass^2[" + econst_rsassCost + "]^7|^3!dragunov^2[" + econst_dragunovCost + "]^7|^3!msr^2[" + econst_msrCost + "]^7|^3!l96a1^2[" + econst_l96a1Cost + "]^7|^3!as50^2[" + econst_as50Cost + "]", Client);
                    return ChatType.ChatNone;
                }
                if (Message == "!shotguns")
                {
                    iPrintLnBold("^3!model^2[" + econst_modelCost + "]^7|^3!striker^2[" + econst_strikerCost + "]^7|^3!aa12^2[" + econst_aa12Cost + "]^7|^3!usas12^2[" + econst_usasCost + "]^7|^3!spas12^2[" + econst_spasCost + "]", Client);
                    return ChatType.ChatNone;
                }
                // Lists the rpg, xm25 and claymore. All three are sold only to humans.
                if (Message == "!expl")
                {
                    iPrintLnBold("^3!rpg^2[" + econst_rpgCost + "]^7|^3!xm25^2[" + econst_xm25Cost + "]^7|^3!claymore^2[" + econst_claymoreCost + "]", Client);
                    return ChatType.ChatNone;
                }
                // Everything in this block is sold only to Allies. Each matched command returns
                // ChatNone whether or not the purchase succeeded.
                if (Client.Team == Teams.Allies)
                {
                    // !ammo returns early on a refusal, unlike the other items. On success it sets
                    // the primary clip to 180 and only then takes the price.
                    if (Message == "!ammo")
                    {
                        // Convert.ToInt32 throws FormatException on a price that is not numeric.
                        // The outer catch swallows it, so nothing is bought and the message passes
                        // through as ordinary chat.
                        int cost = System.Convert.ToInt32(econst_ammoCost);
                        // A balance equal to the price is enough. Example: 500 points buying the
                        // mp5 at the default 500 leaves 0; 499 is refused.
                        if (((int)Points[Client.XUID]) < (cost))
                        {
                            iPrintLnBold("^1No enough points!", Client);
                            return ChatType.ChatNone;
                        }
                        PlaySoundAtOrigin(new Vector(Client.OriginX, Client.OriginY, Client.OriginZ), "ammo_crate_use");
                        iPrintLnBold("^2180 Ammo bullets bought!", Client);
                        Client.Ammo.PrimaryAmmoClip = 180;
                        Points[Client.XUID] = (int)Points[Client.XUID] - cost;
                        return ChatType.ChatNone;
                    }
                    // Weapon purchases resolve the name to an id and set it as both primary and
                    // current weapon, replacing the old primary. Example with the defaults: 900
                    // points buying the m4 at 800 leaves 100.
                    if (Message == "!mp5")
                    {
                        int cost = System.Convert.ToInt32(econst_mp5Cost);
                        if (((int)Points[Client.XUID]) < (cost))
                        {
                            iPrintLnBold("^1No enough points!", Client);
                        }
                        else
                        {
                            int mp5 = GetWeapon("iw5_mp5_mp");
                            Client.Other.PrimaryWeapon = mp5;
                            Client.Other.CurrentWeapon = mp5;
                            // The price is subtracted only after the weapon is set, and only on
                            // this success branch.
                            Points[Client.XUID] = (int)Points[Client.XUID] - cost;
                        }
                        return ChatType.ChatNone;
                    }
                    if (Message == "!mp7")
                    {
                        int cost = System.Convert.ToInt32(econst_mp7Cost);
                        if (((int)Points[Client.XUID]) < (cost))
                        {
                            iPrintLnBold("^1No enough points!", Client);
                        }
                        else
                        {
                            int mp7 = GetWeapon("iw5_mp7_mp");
                            Client.Other.PrimaryWeapon = mp7;
                            Client.Other.CurrentWeapon = mp7;
                            Points[Client.XUID] = (int)Points[Client.XUID] - cost;
                        }
                        return ChatType.ChatNone;
                    }
                    if (Message == "!pm9")
                    {
                        int cost = System.Convert.ToInt32(econst_pm9Cost);
                        if (((int)Points[Client.XUID]) < (cost))
                        {
                            iPrintLnBold("^1No enough points!", Client);
                        }
                        else
                        {
                            // The command is !pm9 but the price key is m9Cost and the weapon name
                            // is iw5_m9_mp. The three names are tied together only here and in the
                            // listing.
                            int pm9 = GetWeapon("iw5_m9_mp");
                            Client.Other.PrimaryWeapon = pm9;
                            Client.Other.CurrentWeapon = pm9;
                            Points[Client.XUID] = (int)Points[Client.XUID] - cost;
                        }
                        return ChatType.ChatNone;
                    }
                    if (Message == "!p90")
                    {
                        int cost = System.Convert.ToInt32(econst_p90Cost);
                        if (((int)Points[Client.XUID]) < (cost))
                        {
                            iPrintLnBold("^1No enough points!", Client);
                        }
                        else
                        {
                            int p90 = GetWeapon("iw5_p90_mp");
                            Client.Other.PrimaryWeapon = p90;
                            Client.Other.CurrentWeapon = p90;
                            Points[Client.XUID] = (int)Points[Client.XUID] - cost;
                        }
                        return ChatType.ChatNone;
                    }
                    if (Message == "!pp90")
                    {
                        int cost = System.Convert.ToInt32(econst_pp90Cost);
                        if (((int)Points[Client.XUID]) < (cost))
                        {
                            iPrintLnBold("^1No enough points!", Client);
                        }
                        else
                        {
                            int pp90 = GetWeapon("iw5_pp90m1_mp");
                            Client.Other.PrimaryWeapon = pp90;
                            Client.Other.CurrentWeapon = pp90;
                            Points[Client.XUID] = (int)Points[Client.XUID] - cost;
                        }
                        return ChatType.ChatNone;
                    }
                    if (Message == "!ump45")
                    {
                        int cost = System.Convert.ToInt32(econst_ump45Cost);
                        if (((int)Points[Client.XUID]) < (cost))
                        {
                            iPrintLnBold("^1No enough points!", Client);
                        }
                        else
                        {
                            int ump45 = GetWeapon("iw5_ump45_mp");
                            Client.Other.PrimaryWeapon = ump45;
                            Client.Other.CurrentWeapon = ump45;
                            Points[Client.XUID] = (int)Points[Client.XUID] - cost;
                        }
                        return ChatType.ChatNone;
                    }
                    if (Message == "!m60")
                    {
                        int cost = System.Convert.ToInt32(econst_m60Cost);
                        if (((int)Points[Client.XUID]) < (cost))
                        {
                            iPrintLnBold("^1No enough points!", Client);
                        }
                        else
                        {
                            int m60 = GetWeapon("iw5_m60_mp");
                            Client.Other.PrimaryWeapon = m60;
                            Client.Other.CurrentWeapon = m60;
                            Points[Client.XUID] = (int)Points[Client.XUID] - cost;
                        }
                        return ChatType.ChatNone;
                    }
                    if (Message == "!mk46")
                    {
                        int cost = System.Convert.ToInt32(econst_mk46Cost);
                        if (((int)Points[Client.XUID]) < (cost))
                        {
                            iPrintLnBold("^1No enough points!", Client);
                        }
                        else
                        {
                            int mk46 = GetWeapon("iw5_mk46_mp");
                            Client.Other.PrimaryWeapon = mk46;
                            Client.Other.CurrentWeapon = mk46;
                            Points[Client.XUID] = (int)Points[Client.XUID] - cost;
                        }
                        return ChatType.ChatNone;
                    }
                    if (Message == "!pech")
                    {
                        int cost = System.Convert.ToInt32(econst_pechCost);
                        if (((int)Points[Client.XUID]) < (cost))
                        {
                            iPrintLnBold("^1No enough points!", Client);
                        }
                        else
                        {
                            int pech = GetWeapon("iw5_pecheneg_mp");
                            Client.Other.PrimaryWeapon = pech;
                            Client.Other.CurrentWeapon = pech;
                            Points[Client.XUID] = (int)Points[Client.XUID] - cost;
                        }
                        return ChatType.ChatNone;
                    }
                    if (Message == "!l86")
                    {
                        int cost = System.Convert.ToInt32(econst_l86Cost);
                        if (((int)Points[Client.XUID]) < (cost))
                        {
                            iPrintLnBold("^1No enough points!", Client);
                        }
                        else
                        {
                            // Sold as !l86 while the price key and weapon name use sa80.
                            int l86 = GetWeapon("iw5_sa80_mp");
                            Client.Other.PrimaryWeapon = l86;
                            Client.Other.CurrentWeapon = l86;
                            Points[Client.XUID] = (int)Points[Client.XUID] - cost;
                        }
                        return ChatType.ChatNone;
                    }
                    if (Message == "!mg36")
                    {
                        int cost = System.Convert.ToInt32(econst_mg36Cost);
                        if (((int)Points[Client.XUID]) < (cost))
                        {
                            iPrintLnBold("^1No enough points!", Client);
                        }
                        else
                        {
                            int mg36 = GetWeapon("iw5_mg36_mp");
                            Client.Other.PrimaryWeapon = mg36;
                            Client.Other.CurrentWeapon = mg36;
                            Points[Client.XUID] = (int)Points[Client.XUID] - cost;
                        }
                        return ChatType.ChatNone;
                    }
                    if (Message == "!m4")
                    {
                        int cost = System.Convert.ToInt32(econst_m4Cost);
                        if (((int)Points[Client.XUID]) < (cost))
                        {
                            iPrintLnBold("^1No enough points!", Client);
                        }
                        else
                        {
                            int m4 = GetWeapon("iw5_m4_mp");
                            Client.Other.PrimaryWeapon = m4;
                            Client.Other.CurrentWeapon = m4;
                            Points[Client.XUID] = (int)Points[Client.XUID] - cost;
                        }
                        return ChatType.ChatNone;
                    }
                    if (Message == "!ak47")
                    {
                        int cost = System.Convert.ToInt32(econst_ak47Cost);
                        if (((int)Points[Client.XUID]) < (cost))
                        {
                            iPrintLnBold("^1No enough points!", Client);
                        }
                        else
                        {
                            int ak47 = GetWeapon("iw5_ak47_mp");
                            Client.Other.PrimaryWeapon = ak47;
                            Client.Other.CurrentWeapon = ak47;
                            Points[Client.XUID] = (int)Points[Client.XUID] - cost;
                        }
                        return ChatType.ChatNone;
                    }
                    if (Message == "!m16")
                    {
                        int cost = System.Convert.ToInt32(econst_m16Cost);
                        if (((int)Points[Client.XUID]) < (cost))
                        {
                            iPrintLnBold("^1No enough points!", Client);
                        }
                        else
                        {
                            int m16 = GetWeapon("iw5_m16_mp");
                            Client.Other.PrimaryWeapon = m16;
                            Client.Other.CurrentWeapon = m16;
                            Points[Client.XUID] = (int)Points[Client.XUID] - cost;
                        }
                        return ChatType.ChatNone;
                    }
                    if (Message == "!fad")
                    {
                        int cost = System.Convert.ToInt32(econst_fadCost);
                        if (((int)Points[Client.XUID]) < (cost))
                        {
                            iPrintLnBold("^1No enough points!", Client);
                        }
                        else
                        {
                            int fad = GetWeapon("iw5_fad_mp");
                            Client.Other.PrimaryWeapon = fad;
                            Client.Other.CurrentWeapon = fad;
                            Points[Client.XUID] = (int)Points[Client.XUID] - cost;
                        }
                        return ChatType.ChatNone;
                    }
                    if (Message == "!acr")
                    {
                        int cost = System.Convert.ToInt32(econst_acrCost);
                        if (((int)Points[Client.XUID]) < (cost))
                        {
                            iPrintLnBold("^1No enough points!", Client);
                        }
                        else
                        {
                            int acr = GetWeapon("iw5_acr_mp");
                            Client.Other.PrimaryWeapon = acr;
                            Client.Other.CurrentWeapon = acr;
                            Points[Client.XUID] = (int)Points[Client.XUID] - cost;
                        }
                        return ChatType.ChatNone;
                    }
                    if (Message == "!mk14")
                    {
                        int cost = System.Convert.ToInt32(econst_mk14Cost);
                        if (((int)Points[Client.XUID]) < (cost))
                        {
                            iPrintLnBold("^1No enough points!", Client);
                        }
                        else
                        {
                            int mk14 = GetWeapon("iw5_mk14_mp");
                            Client.Other.PrimaryWeapon = mk14;
                            Client.Other.CurrentWeapon = mk14;
                            Points[Client.XUID] = (int)Points[Client.XUID] - cost;
                        }
                        return ChatType.ChatNone;
                    }
                    if (Message == "!scar")
                    {
                        int cost = System.Convert.ToInt32(econst_scarCost);
                        if (((int)Points[Client.XUID]) < (cost))
                        {
                            iPrintLnBold("^1No enough points!", Client);
                        }
                        else
                        {
                            int scar = GetWeapon("iw5_scar_mp");
                            Client.Other.PrimaryWeapon = scar;
                            Client.Other.CurrentWeapon = scar;
                            Points[Client.XUID] = (int)Points[Client.XUID] - cost;
                        }
                        return ChatType.ChatNone;
                    }
                    if (Message == "!g36")
                    {
                        int cost = System.Convert.ToInt32(econst_g36Cost);
                        if (((int)Points[Client.XUID]) < (cost))
                        {
                            iPrintLnBold("^1No enough points!", Client);
                        }
                        else
                        {
                            int g36 = GetWeapon("iw5_g36c_mp");
                            Client.Other.PrimaryWeapon = g36;
                            Client.Other.CurrentWeapon = g36;
                            Points[Client.XUID] = (int)Points[Client.XUID] - cost;
                        }
                        return ChatType.ChatNone;
                    }
                    if (Message == "!cm901")
                    {
                        int cost = System.Convert.ToInt32(econst_cm901Cost);
                        if (((int)Points[Client.XUID]) < (cost))
                        {
                            iPrintLnBold("^1No enough points!", Client);
                        }
                        else
                        {
                            int cm901 = GetWeapon("iw5_cm901_mp");
                            Client.Other.PrimaryWeapon = cm901;
                            Client.Other.CurrentWeapon = cm901;
                            Points[Client.XUID] = (int)Points[Client.XUID] - cost;
                        }
                        return ChatType.ChatNone;
                    }
                    // The claymore goes into the equipment slot with 2 uses, replacing whatever
                    // equipment the player had.
                    if (Message == "!claymore")
                    {
                        int cost = System.Convert.ToInt32(econst_claymoreCost);
                        if (((int)Points[Client.XUID]) < (cost))
                        {
                            iPrintLnBold("^1No enough points!", Client);
                        }
                        else
                        {
                            int claymore = GetWeapon("claymore_mp");
                            Client.Other.Equipment = claymore;
                            Client.Ammo.EquipmentAmmo = 2;
                            Points[Client.XUID] = (int)Points[Client.XUID] - cost;
                        }
                        return ChatType.ChatNone;
                    }
                    // Sniper rifles here are looked up with their scope attachment built into the
                    // weapon name.
                    if (Message == "!barret")
                    {
                        int cost = System.Convert.ToInt32(econst_barretCOST);
                        if (((int)Points[Client.XUID]) < (cost))
                        {
                            iPrintLnBold("^1No enough points!", Client);
                        }
                        else
                        {
                            int barret = GetWeapon("iw5_barrett_mp_barrettscope");
                            Client.Other.PrimaryWeapon = barret;
                            Client.Other.CurrentWeapon = barret;
                            Points[Client.XUID] = (int)Points[Client.XUID] - cost;
                        }
                        return ChatType.ChatNone;
                    }
                    if (Message == "!rsass")
                    {
                        int cost = System.Convert.ToInt32(econst_rsassCost);
                        if (((int)Points[Client.XUID]) < (cost))
                        {
                            iPrintLnBold("^1No enough points!", Client);
                        }
                        else
                        {
                            int rsass = GetWeapon("iw5_rsass_mp_rsassscope");
                            Client.Other.PrimaryWeapon = rsass;
                            Client.Other.CurrentWeapon = rsass;
                            Points[Client.XUID] = (int)Points[Client.XUID] - cost;
                        }
                        return ChatType.ChatNone;
                    }
                    if (Message == "!msr")
                    {
                        int cost = System.Convert.ToInt32(econst_msrCost);
                        if (((int)Points[Client.XUID]) < (cost))
                        {
                            iPrintLnBold("^1No enough points!", Client);
                        }
                        else
                        {
                            int msr = GetWeapon("iw5_msr_mp_msr_scope");
                            Client.Other.PrimaryWeapon = msr;
                            Client.Other.CurrentWeapon = msr;
                            Points[Client.XUID] = (int)Points[Client.XUID] - cost;
                        }
                        return ChatType.ChatNone;
                    }
                    if (Message == "!dragunov")
                    {
                        int cost = System.Convert.ToInt32(econst_dragunovCost);
                        if (((int)Points[Client.XUID]) < (cost))
                        {
                            iPrintLnBold("^1No enough points!", Client);
                        }
                        else
                        {
                            int drag = GetWeapon("iw5_dragunov_mp_dragunovscope");
                            Client.Other.PrimaryWeapon = drag;
                            Client.Other.CurrentWeapon = drag;
                            Points[Client.XUID] = (int)Points[Client.XUID] - cost;
                        }
                        return ChatType.ChatNone;
                    }
                    if (Message == "!l96a1")
                    {
                        int cost = System.Convert.ToInt32(econst_l96a1Cost);
                        if (((int)Points[Client.XUID]) < (cost))
                        {
                            iPrintLnBold("^1No enough points!", Client);
                        }
                        else
                        {
                            int l96a1 = GetWeapon("iw5_l96a1_mp_l96a1scope");
                            Client.Other.PrimaryWeapon = l96a1;
                            Client.Other.CurrentWeapon = l96a1;
                            Points[Client.XUID] = (int)Points[Client.XUID] - cost;
                        }
                        return ChatType.ChatNone;
                    }
                    if (Message == "!as50")
                    {
                        int cost = System.Convert.ToInt32(econst_as50Cost);
                        if (((int)Points[Client.XUID]) < (cost))
                        {
                            iPrintLnBold("^1No enough points!", Client);
                        }
                        else
                        {
                            int as50 = GetWeapon("iw5_as50_mp_as50scope");
                            Client.Other.PrimaryWeapon = as50;
                            Client.Other.CurrentWeapon = as50;
                            Points[Client.XUID] = (int)Points[Client.XUID] - cost;
                        }
                        return ChatType.ChatNone;
                    }
                    if (Message == "!model")
                    {
                        int cost = System.Convert.ToInt32(econst_modelCost);
                        if (((int)Points[Client.XUID]) < (cost))
                        {
                            iPrintLnBold("^1No enough points!", Client);
                        }
                        else
                        {
                            // !model resolves to the iw5_1887_mp weapon and is priced by
                            // modelCost.
                            int model = GetWeapon("iw5_1887_mp");
                            Client.Other.PrimaryWeapon = model;
                            Client.Other.CurrentWeapon = model;
                            Points[Client.XUID] = (int)Points[Client.XUID] - cost;
                        }
                        return ChatType.ChatNone;
                    }
                    if (Message == "!striker")
                    {
                        int cost = System.Convert.ToInt32(econst_strikerCost);
                        if (((int)Points[Client.XUID]) < (cost))
                        {
                            iPrintLnBold("^1No enough points!", Client);
                        }
                        else
                        {
                            int striker = GetWeapon("iw5_striker_mp");
                            Client.Other.PrimaryWeapon = striker;
                            Client.Other.CurrentWeapon = striker;
                            Points[Client.XUID] = (int)Points[Client.XUID] - cost;
                        }
                        return ChatType.ChatNone;
                    }
                    if (Message == "!aa12")
                    {
                        int cost = System.Convert.ToInt32(econst_aa12Cost);
                        if (((int)Points[Client.XUID]) < (cost))
                        {
                            iPrintLnBold("^1No enough points!", Client);
                        }
                        else
                        {
                            int aa12 = GetWeapon("iw5_aa12_mp");
                            Client.Other.PrimaryWeapon = aa12;
                            Client.Other.CurrentWeapon = aa12;
                            Points[Client.XUID] = (int)Points[Client.XUID] - cost;
                        }
                        return ChatType.ChatNone;
                    }
                    if (Message == "!usas12")
                    {
                        int cost = System.Convert.ToInt32(econst_usasCost);
                        if (((int)Points[Client.XUID]) < (cost))
                        {
                            iPrintLnBold("^1No enough points!", Client);
                        }
                        else
                        {
                            int usas12 = GetWeapon("iw5_usas12_mp");
                            Client.Other.PrimaryWeapon = usas12;
                            Client.Other.CurrentWeapon = usas12;
                            Points[Client.XUID] = (int)Points[Client.XUID] - cost;
                        }
                        return ChatType.ChatNone;
                    }
                    // Humans asking for zombie health get a refusal here and return, so the
                    // message is never treated as ordinary chat.
                    if (Message == "!health")
                    {
                        iPrintLnBold("^1Only zombies can buy it!", Client);
                        return ChatType.ChatNone;
                    }
                    if (Message == "!spas12")
                    {
                        int cost = System.Convert.ToInt32(econst_spasCost);
                        if (((int)Points[Client.XUID]) < (cost))
                        {
                            iPrintLnBold("^1No enough points!", Client);
                        }
                        else
                        {
                            int spas12 = GetWeapon("iw5_spas12_mp");
                            Client.Other.PrimaryWeapon = spas12;
                            Client.Other.CurrentWeapon = spas12;
                            Points[Client.XUID] = (int)Points[Client.XUID] - cost;
                        }
                        return ChatType.ChatNone;
                    }
                    if (Message == "!rpg")
                    {
                        int cost = System.Convert.ToInt32(econst_rpgCost);
                        if (((int)Points[Client.XUID]) < (cost))
                        {
                            iPrintLnBold("^1No enough points!", Client);
                        }
                        else
                        {
                            // The rpg and xm25 are set as the primary weapon, like the guns, and
                            // are not placed in the equipment slot.
                            int rpg = GetWeapon("rpg_mp");
                            Client.Other.PrimaryWeapon = rpg;
                            Client.Other.CurrentWeapon = rpg;
                            Points[Client.XUID] = (int)Points[Client.XUID] - cost;
                        }
                        return ChatType.ChatNone;
                    }
                    if (Message == "!xm25")
                    {
                        int cost = System.Convert.ToInt32(econst_xm25Cost);
                        if (((int)Points[Client.XUID]) < (cost))
                        {
                            iPrintLnBold("^1No enough points!", Client);
                        }
                        else
                        {
                            int xm25 = GetWeapon("xm25_mp");
                            Client.Other.PrimaryWeapon = xm25;
                            Client.Other.CurrentWeapon = xm25;
                            Points[Client.XUID] = (int)Points[Client.XUID] - cost;
                        }
                        return ChatType.ChatNone;
                    }
                    // Perk purchases call SetPerk with no check for a perk already held, so buying
                    // the same perk again is charged again.
                    if (Message == "!fastermelee")
                    {
                        int cost = System.Convert.ToInt32(econst_fmCost);
                        if (((int)Points[Client.XUID]) < (cost))
                        {
                            iPrintLnBold("^1No enough points!", Client);
                        }
                        else
                        {
                            Client.Other.SetPerk(GetPerk("specialty_fastermelee"));
                            Points[Client.XUID] = (int)Points[Client.XUID] - cost;
                        }
                        return ChatType.ChatNone;
                    }
                    if (Message == "!fastreload")
                    {
                        int cost = System.Convert.ToInt32(econst_frCost);
                        if (((int)Points[Client.XUID]) < (cost))
                        {
                            iPrintLnBold("^1No enough points!", Client);
                        }
                        else
                        {
                            // Fast reload can also come free from the 5-kill award and from
                            // ragemode. Buying it charges the full price anyway.
                            Client.Other.SetPerk(GetPerk("specialty_fastreload"));
                            Points[Client.XUID] = (int)Points[Client.XUID] - cost;
                        }
                        return ChatType.ChatNone;
                    }
                    if (Message == "!scavenger")
                    {
                        int cost = System.Convert.ToInt32(econst_scaCost);
                        if (((int)Points[Client.XUID]) < (cost))
                        {
                            iPrintLnBold("^1No enough points!", Client);
                        }
                        else
                        {
                            Client.Other.SetPerk(GetPerk("specialty_scavenger"));
                            Points[Client.XUID] = (int)Points[Client.XUID] - cost;
                        }
                        return ChatType.ChatNone;
                    }
                    if (Message == "!blindeye")
                    {
                        int cost = System.Convert.ToInt32(econst_beCost);
                        if (((int)Points[Client.XUID]) < (cost))
                        {
                            iPrintLnBold("^1No enough points!", Client);
                        }
                        else
                        {
                            Client.Other.SetPerk(GetPerk("specialty_blindeye"));
                            Points[Client.XUID] = (int)Points[Client.XUID] - cost;
                        }
                        return ChatType.ChatNone;
                    }
                    if (Message == "!coldblood")
                    {
                        int cost = System.Convert.ToInt32(econst_cbCost);
                        if (((int)Points[Client.XUID]) < (cost))
                        {
                            iPrintLnBold("^1No enough points!", Client);
                        }
                        else
                        {
                            Client.Other.SetPerk(GetPerk("specialty_coldblooded"));
                            Points[Client.XUID] = (int)Points[Client.XUID] - cost;
                        }
                        return ChatType.ChatNone;
                    }
                    if (Message == "!bulletaccuracy")
                    {
                        int cost = System.Convert.ToInt32(econst_baCost);
                        if (((int)Points[Client.XUID]) < (cost))
                        {
                            iPrintLnBold("^1No enough points!", Client);
                        }
                        else
                        {
                            Client.Other.SetPerk(GetPerk("specialty_bulletaccuracy"));
                            Points[Client.XUID] = (int)Points[Client.XUID] - cost;
                        }
                        return ChatType.ChatNone;
                    }
                    if (Message == "!stalker")
                    {
                        int cost = System.Convert.ToInt32(econst_stalCost);
                        if (((int)Points[Client.XUID]) < (cost))
                        {
                            iPrintLnBold("^1No enough points!", Client);
                        }
                        else
                        {
                            Client.Other.SetPerk(GetPerk("specialty_stalker"));
                            Points[Client.XUID] = (int)Points[Client.XUID] - cost;
                        }
                        return ChatType.ChatNone;
                    }
                }
                // Zombie purchases. Human-only commands typed by a zombie match nothing here and
                // end as ChatContinue.
                if (Client.Team == Teams.Axis)
                {
                    // Health can be bought while the stored maximum is 650 or less, and each
                    // purchase adds 50. Starting from 150 that allows 11 purchases, up to 700. At
                    // 700 the check fails and the cap message is shown.
                    if (Message == "!health")
                    {
                        // The price is parsed before the cap check, so a non-numeric price throws
                        // even when the player is already capped.
                        int cost = System.Convert.ToInt32(econst_zHPCost);
                        if ((int)ZHP[Client.XUID] <= 650)
                        {
                            if (((int)Points[Client.XUID]) < (cost))
                            {
                                iPrintLnBold("^1No enough points!", Client);
                            }
                            else
                            {
                                // The stored maximum goes up first. After the short sleep, current
                                // health is set to it, which also refills any missing health.
                                ZHP[Client.XUID] = (int)ZHP[Client.XUID] + 50;
                                // This 200 ms sleep runs on the chat callback's thread, between
                                // raising the stored maximum and applying it.
                                Thread.Sleep(200);
                                Client.Other.Health = (int)ZHP[Client.XUID];
                                Points[Client.XUID] = (int)Points[Client.XUID] - cost;
                                iPrintLnBold("^2Your current health is: ^2" + ZHP[Client.XUID], Client);
                            }
                            // The ChatNone return sits inside the cap branch, so it covers both a
                            // successful buy and a refusal for too few points.
                            return ChatType.ChatNone;
                        }
                        // A capped request does not return. It falls through the remaining checks
                        // and ends as ChatContinue.
                        iPrintLnBold("^1You can't increase health more.", Client);
                    }
                    if (Message == "!empgrenade")
                    {
                        int cost = System.Convert.ToInt32(econst_empgrenadeCost);
                        if (((int)Points[Client.XUID]) < (cost))
                        {
                            iPrintLnBold("^1No enough points!", Client);
                        }
                        else
                        {
                            int emp = GetWeapon("emp_grenade_mp");
                            // The EMP grenade goes into the offhand slot with 2 uses, replacing
                            // the current offhand item.
                            Client.Other.OffhandWeapon = emp;
                            Client.Ammo.OffhandAmmo = 2;
                            Points[Client.XUID] = (int)Points[Client.XUID] - cost;
                        }
                        return ChatType.ChatNone;
                    }
                    if (Message == "!throwing_knife")
                    {
                        int cost = System.Convert.ToInt32(econst_tkCost);
                        if (((int)Points[Client.XUID]) < (cost))
                        {
                            iPrintLnBold("^1No enough points!", Client);
                        }
                        else
                        {
                            // The throwing knife uses the same equipment slot as the human
                            // claymore, with 2 uses.
                            int tk = GetWeapon("throwingknife_mp");
                            Client.Other.Equipment = tk;
                            Client.Ammo.EquipmentAmmo = 2;
                            Points[Client.XUID] = (int)Points[Client.XUID] - cost;
                        }
                        return ChatType.ChatNone;
                    }
                    // The same command as the human !coldblood, but priced with CB_ZCost because
                    // this block runs only for Axis.
                    if (Message == "!coldblood")
                    {
                        int cost = System.Convert.ToInt32(econst_cbzCost);
                        if (((int)Points[Client.XUID]) < (cost))
                        {
                            iPrintLnBold("^1No enough points!", Client);
                        }
                        else
                        {
                            Client.Other.SetPerk(GetPerk("specialty_coldblooded"));
                            Points[Client.XUID] = (int)Points[Client.XUID] - cost;
                        }
                        return ChatType.ChatNone;
                    }
                    // The stalker perk for zombies is priced with Stalker_ZCost.
                    if (Message == "!stalker")
                    {
                        int cost = System.Convert.ToInt32(econst_stalzCost);
                        if (((int)Points[Client.XUID]) < (cost))
                        {
                            iPrintLnBold("^1No enough points!", Client);
                        }
                        else
                        {
                            Client.Other.SetPerk(GetPerk("specialty_stalker"));
                            Points[Client.XUID] = (int)Points[Client.XUID] - cost;
                        }
                        return ChatType.ChatNone;
                    }
                }
            }
            catch
            {

            }
            // Reached by unmatched messages, by info commands that do not return, by a capped
            // !health request, and by any exception swallowed above.
            return ChatType.ChatContinue;
        }

    }
}
