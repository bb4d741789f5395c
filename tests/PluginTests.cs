/*
 * Drives the zombie plug-ins through the Addon host and checks both the lines it prints and the
 * players' state afterwards. All tests share one ServerFixture, so the config file, the host's
 * players, their kill counts and the item numbers carry over from test to test; each test takes
 * its own players from server.Player. Text is matched in the host's "[kind -> name] text" form,
 * which Bold builds for a bold line to one player. Delayed effects are awaited with WaitFor and a
 * limit in seconds.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Addon;
using Xunit;

namespace tests
{
    public class PluginTests : IClassFixture<ServerFixture>
    {
        readonly ServerFixture server;

        public PluginTests(ServerFixture server)
        {
            this.server = server;
        }

        /// <summary>
        /// Matches only a bold line sent to that player, because a broadcast prints "all" in place
        /// of the name.
        /// </summary>
        static string Bold(ServerClient client, string text)
        {
            return "[iPrintLnBold -> " + client.Name + "] " + text;
        }

        // Six kills with a respawn after the fourth: the host's count reaches 5, the per-life count 2.
        ServerClient EarnSpecialAbility()
        {
            ServerClient survivor = server.Player(Teams.Allies);
            ServerClient zombie = server.Player(Teams.Axis);
            for (int kill = 1; kill <= 6; kill++)
            {
                if (kill == 5)
                {
                    Host.Spawn(survivor);
                }
                server.Kill(survivor, zombie);
            }
            return survivor;
        }

        [Fact]
        public void SetupWritesMissingCostsKeepsSetOnesAndMenusReadThemBack()
        {
            string[] ini = File.ReadAllLines(Host.ConfigPath);
            // Keys are matched as written, so the count takes in both casings in use, as in
            // barrettCost and MP5COST.
            Assert.Equal(47, ini.Count(l => l.Contains("Cost=") || l.Contains("COST=")));
            Assert.Contains("barrettCost=900", ini);
            Assert.Contains("MP5COST=250", ini);
            ServerClient survivor = server.Player(Teams.Allies);
            ServerClient zombie = server.Player(Teams.Axis);
            // The smg menu prints the price read back from the config: 250 from MP5COST.
            Assert.Contains("!mp5^2[250]", server.Say(survivor, "!smg"));
            Assert.Contains("!health ^2[120]", server.Say(zombie, "!shop"));
        }

        [Fact]
        public void SpawnGivesZombiesTheirBoughtHealthAndKeepsPoints()
        {
            ServerClient zombie = server.Player(Teams.Axis);
            // Zombies come out of spawn with 150 health and survivors with 100, as the last
            // assertion checks.
            Assert.Equal(150, zombie.Other.Health);
            // Each !dp adds 100 points, and !health costs 120 points for 50 more health, so points
            // go 0, 200, 80 and health goes from 150 to 200, which Spawn then keeps.
            server.Say(zombie, "!dp");
            server.Say(zombie, "!dp");
            server.Say(zombie, "!health");
            Host.Spawn(zombie);
            Assert.Equal(200, zombie.Other.Health);
            Assert.Contains(Bold(zombie, "^2YOUR POINTS: 80"), server.Say(zombie, "!mypoints"));
            Assert.Equal(100, server.Player(Teams.Allies).Other.Health);
        }

        [Fact]
        public void LethalDamageBetweenTeamsRewardsAttackerAndZombieVictim()
        {
            ServerClient survivor = server.Player(Teams.Allies);
            ServerClient zombie = server.Player(Teams.Axis);
            // The kill pays the survivor 100 points and the dying zombie 15.
            string said = server.Kill(survivor, zombie);
            Assert.Contains(Bold(survivor, "^5Currently you have ^1100^5 points"), said);
            Assert.Contains(Bold(zombie, "^2+15 points"), said);
            Assert.Contains("] freefall_death", said);
            Assert.Contains("] mp_killconfirm_tags_pickup", said);

            Host.Spawn(zombie);
            // The zombie now has 15 + 100 = 115 points, and the dying survivor earns nothing.
            said = server.Kill(zombie, survivor);
            Assert.Contains(Bold(zombie, "^5Currently you have ^1115^5 points"), said);
            Assert.DoesNotContain("+15 points", said);

            Host.Spawn(survivor);
            ServerClient mate = server.Player(Teams.Allies);
            // Neither a hit that does not kill nor a kill within one team gives any points.
            Assert.DoesNotContain("points", server.Run(() => Host.Damage(survivor, zombie, "iw5_m4_mp", 10)));
            Assert.DoesNotContain("points", server.Kill(mate, survivor));
        }

        [Fact]
        public void ScarWeaponsWarnAndDealNoDamage()
        {
            ServerClient survivor = server.Player(Teams.Allies);
            ServerClient zombie = server.Player(Teams.Axis);
            // The plug-in turns the 1000 damage into none, so the zombie keeps its 150 health.
            string said = server.Run(() => Host.Damage(survivor, zombie, "iw5_scar_mp_xmags_reflex", 1000));
            Assert.Contains(Bold(survivor, "^1Please do not shoot.. this is mod bug.."), said);
            Assert.Equal(150, zombie.Other.Health);
        }

        [Fact]
        public void SecondQuickKillIsAnnouncedAsMultikill()
        {
            ServerClient survivor = server.Player(Teams.Allies);
            server.Kill(survivor, server.Player(Teams.Axis));
            server.Kill(survivor, server.Player(Teams.Axis));
            // The multikill line is awaited rather than read from Kill's output, so it may appear
            // after Kill returns.
            Assert.True(server.WaitFor(survivor.Name + " ^3have got ^1multikill ^3with ^52 ^3kills!", 30));
        }

        [Fact]
        public void KillCountsGrantSpreesAwardsSpecialAbilityAndFirestorm()
        {
            ServerClient survivor = server.Player(Teams.Allies);
            ServerClient zombie = server.Player(Teams.Axis);
            string[] said = new string[32];
            // said[k] holds the output of the k-th kill; index 0 stays unused.
            for (int kill = 1; kill <= 31; kill++)
            {
                said[kill] = server.Kill(survivor, zombie);
            }
            Assert.Contains(survivor.Name + " ^3is on ^1KILLING SPREE", said[2]);
            Assert.Contains(Bold(survivor, "^4You have earned ^1Fast Reload"), said[5]);
            // Each reward at 5, 10 and 15 kills is followed one kill later by Special Ability
            // ready.
            Assert.Contains(Bold(survivor, "^3Special Ability ^5ready"), said[6]);
            Assert.Contains(Bold(survivor, "^4You have earned ^1Cold blooded"), said[10]);
            Assert.Contains(Bold(survivor, "^3Special Ability ^5ready"), said[11]);
            Assert.Contains(Bold(survivor, "^3You've earned ^2FIRESTORM"), said[15]);
            Assert.Contains(Bold(survivor, "^3Special Ability ^5ready"), said[16]);
            Assert.Contains(Bold(survivor, "^4You have earned ^1EPIC MP7"), said[20]);
            Assert.Contains(Bold(survivor, "^4You have earned ^1WALKING AC130"), said[30]);
            // WALKING AC130 sets both the primary and the current weapon; the trailing space after
            // the perks shows that no third perk comes before the ammo.
            Assert.Contains("primary ac130_25mm_mp current ac130_25mm_mp", Host.Status(survivor));
            Assert.Contains("perks specialty_fastreload,specialty_coldblooded ", Host.Status(survivor));
        }

        [Fact]
        public void InfoCommandsAnswerThePlayer()
        {
            ServerClient zombie = server.Player(Teams.Axis);
            Assert.Contains(Bold(zombie, "^2This is zombie survival."), server.Say(zombie, "!z_info"));
            Assert.Contains(Bold(zombie, "^2This is Shop system"), server.Say(zombie, "!tut"));
            Assert.Contains(Bold(zombie, "^2Created by"), server.Say(zombie, "!credits"));
            Assert.Contains(Bold(zombie, "^5Currently you have ^1100^5 points"), server.Say(zombie, "!dp"));
            Assert.Contains(Bold(zombie, "^2YOUR POINTS: 100"), server.Say(zombie, "!mypoints"));
            Assert.Contains(Bold(zombie, "150 150"), server.Say(zombie, "!myhealth"));
        }

        [Fact]
        public void ShopMenusShowEachTeamItsItemsWithPrices()
        {
            ServerClient survivor = server.Player(Teams.Allies);
            ServerClient zombie = server.Player(Teams.Axis);
            // The menu's newlines show as \n because Host.Print escapes them, so the whole menu
            // sits on one output line.
            Assert.Contains("[TellClient -> " + survivor.Name + "] ^1!weapons^7 - ^3shows weapon list\\n^1!perks", server.Say(survivor, "!shop"));
            Assert.Contains(Bold(zombie, "^3!empgrenade ^2[200]^7|^3!throwing_knife ^2[200]"), server.Say(zombie, "!shop"));
            Assert.Contains("^3!snipe^7-^2Snipers", server.Say(survivor, "!weapons"));
            Assert.Contains(Bold(zombie, "^1You can't use it"), server.Say(zombie, "!weapons"));
            Assert.Contains("!fastermelee^2[450]", server.Say(survivor, "!perks"));
            Assert.Contains("!coldblood ^2[250]", server.Say(zombie, "!perks"));
            Assert.Contains("!ump45^2[300]", server.Say(survivor, "!smg"));
            Assert.Contains("!mg36^2[850]", server.Say(survivor, "!lmg"));
            Assert.Contains("!cm901^2[650]", server.Say(survivor, "!assault"));
            Assert.Contains("!as50^2[850]", server.Say(survivor, "!snipe"));
            Assert.Contains("!spas12^2[510]", server.Say(survivor, "!shotguns"));
            Assert.Contains("!claymore^2[420]", server.Say(survivor, "!expl"));
        }

        [Fact]
        public void SurvivorsBuyAmmoWeaponsAndPerksWithEnoughPoints()
        {
            ServerClient survivor = server.Player(Teams.Allies);
            // With no points, the 250-point MP5 is refused.
            Assert.Contains(Bold(survivor, "^1No enough points!"), server.Say(survivor, "!mp5"));
            for (int i = 0; i < 4; i++)
            {
                server.Say(survivor, "!dp");
            }
            server.Say(survivor, "!mp5");
            // The ammo bought here is the 180 later read back as PrimaryAmmoClip.
            Assert.Contains(Bold(survivor, "^2180 Ammo bullets bought!"), server.Say(survivor, "!ammo"));
            Assert.Contains(Bold(survivor, "^1No enough points!"), server.Say(survivor, "!stalker"));
            Assert.Contains(Bold(survivor, "^1Only zombies can buy it!"), server.Say(survivor, "!health"));
            for (int i = 0; i < 3; i++)
            {
                server.Say(survivor, "!dp");
            }
            server.Say(survivor, "!stalker");
            // Four !dp give 400 points, and after the MP5, ammo and stalker purchases 50 remain.
            Assert.Contains("primary iw5_mp5_mp current iw5_mp5_mp", Host.Status(survivor));
            Assert.Contains("perks specialty_stalker ", Host.Status(survivor));
            Assert.Equal(180, survivor.Ammo.PrimaryAmmoClip);
            Assert.Contains(Bold(survivor, "^2YOUR POINTS: 50"), server.Say(survivor, "!mypoints"));
        }

        [Fact]
        public void ZombiesBuyHealthUpToTheCapAndTheirOwnItems()
        {
            ServerClient zombie = server.Player(Teams.Axis);
            for (int i = 0; i < 20; i++)
            {
                server.Say(zombie, "!dp");
            }
            server.Say(zombie, "!empgrenade");
            server.Say(zombie, "!coldblood");
            // The MP5 bought by a zombie changes nothing: primary and current stay none, while the
            // grenade goes to the offhand slot.
            server.Say(zombie, "!mp5");
            Assert.Contains("primary none current none equipment none offhand emp_grenade_mp perks specialty_coldblooded ", Host.Status(zombie));
            // Each !health adds 50 health for 120 points: 11 buys take health from 150 to 700, the
            // cap, and points from 2000 - 200 - 250 = 1550 down to 230.
            for (int i = 0; i < 11; i++)
            {
                server.Say(zombie, "!health");
            }
            Assert.Equal(700, zombie.Other.Health);
            Assert.Contains(Bold(zombie, "^1You can't increase health more."), server.Say(zombie, "!health"));
            Assert.Contains(Bold(zombie, "^2YOUR POINTS: 230"), server.Say(zombie, "!mypoints"));
        }

        [Fact]
        public void SpecialAbilityGivesEachOfItsFourOutcomes()
        {
            HashSet<string> seen = new HashSet<string>();
            // The outcome is picked at random, so new survivors earn and use the ability up to 60
            // times until all four outcomes are seen; seen.Add is true only on an outcome's first
            // sighting, so each outcome's check runs once.
            for (int i = 0; i < 60 && seen.Count < 4; i++)
            {
                ServerClient survivor = EarnSpecialAbility();
                string said = server.Say(survivor, "!sa");
                if (said.Contains("Free ammo!") && seen.Add("ammo"))
                {
                    Assert.Equal(80, survivor.Ammo.PrimaryAmmoClip);
                }
                if (said.Contains("Fast Soldier") && seen.Add("rage"))
                {
                    // Rage mode's later message is awaited first, then its glow and film dvars are
                    // searched for in everything printed so far.
                    Assert.True(server.WaitFor(Bold(survivor, "^1Your prize perks are"), 30));
                    string glow = "[SetClientDvar -> " + survivor.Name + "] r_glowTweakBloomCutoff \"0.99\"";
                    string film = "[SetClientDvar -> " + survivor.Name + "] r_filmTweakLightTint \"1.0074 0.6901 0.3281\"";
                    Assert.Contains(glow, server.Out.ToString());
                    Assert.Contains(film, server.Out.ToString());
                    Assert.True(survivor.Other.HasPerk(Host.Item("specialty_fastreload")));
                }
                if (said.Contains("2x Health!") && seen.Add("health"))
                {
                    // 2x Health doubles the survivor's 100.
                    Assert.Equal(200, survivor.Other.Health);
                }
                if (said.Contains("+200 points!") && seen.Add("points"))
                {
                    // Six kills at 100 points each plus the 200 bonus give 800.
                    Assert.Contains(Bold(survivor, "^2YOUR POINTS: 800"), server.Say(survivor, "!mypoints"));
                }
            }
            Assert.Equal(4, seen.Count);
        }

        [Fact]
        public void SpecialAbilityAndFirestormRefusedWithoutKillsPointsOrToZombies()
        {
            ServerClient survivor = server.Player(Teams.Allies);
            // With no kills, both commands give the same refusal.
            Assert.Contains(Bold(survivor, "^1You can't activate special ability. You need to earn specific kills."), server.Say(survivor, "!sa"));
            Assert.Contains(Bold(survivor, "^1You can't activate special ability. You need to earn specific kills."), server.Say(survivor, "!firestorm"));

            ServerClient earned = EarnSpecialAbility();
            // Respawning loses the earned ability, so !sa is now refused for lack of special
            // points.
            Host.Spawn(earned);
            Assert.Contains(Bold(earned, "^1You can't use it now. You don't have enough special points!"), server.Say(earned, "!sa"));

            ServerClient zombie = server.Player(Teams.Axis);
            // Even after 13 kills, a zombie is refused on its team alone.
            for (int kill = 0; kill < 13; kill++)
            {
                server.Kill(zombie, survivor);
            }
            Assert.Contains(Bold(zombie, "^1Not allowed for zombie."), server.Say(zombie, "!sa"));
            Assert.Contains(Bold(zombie, "^1Not allowed for zombie."), server.Say(zombie, "!firestorm"));
        }

        [Fact]
        public void FirestormStrikesEveryZombieFiveTimesOnce()
        {
            ServerClient survivor = server.Player(Teams.Allies);
            ServerClient zombie = server.Player(Teams.Axis);
            for (int kill = 0; kill < 15; kill++)
            {
                server.Kill(survivor, zombie);
            }
            Host.Spawn(zombie);
            Assert.Contains("[iPrintLnBold -> all] " + survivor.Name + " ^3called ^1FIRESTORM", server.Say(survivor, "!firestorm"));
            // The storm runs on its own thread, so a second call is refused before the first has
            // ended: the firestorm is spent when used.
            Assert.Contains(Bold(survivor, "^1You can't use it now. You don't have enough special points!"), server.Say(survivor, "!firestorm"));
            Assert.True(server.WaitFor(Bold(survivor, "^2FIRESTORM ^3is over."), 30));
            // Five strikes of 50 take the zombie's 150 health to -100, because firestorm lowers
            // health with no floor; the survivor is never struck.
            Assert.Equal(150 - 5 * 50, zombie.Other.Health);
            Assert.Equal(100, survivor.Other.Health);
        }

        [Fact]
        public void SpawnSendsEveryClientSettingToThatPlayerOnly()
        {
            ServerClient zombie = server.Player(Teams.Axis);
            string[] said = server.Run(() => Host.Spawn(zombie)).Split('\n');
            // Spawn sends exactly 34 dvars to the spawning player, with cg_scoreboardfont among
            // them only once.
            Assert.Equal(34, said.Count(l => l.StartsWith("[SetClientDvar -> " + zombie.Name + "] ")));
            Assert.Single(said, l => l.Contains("cg_scoreboardfont"));
            Assert.Contains("[SetClientDvar -> " + zombie.Name + "] g_TeamName_Axis \"^1ZOMBIES!\"", said);
        }

        [Fact]
        public void LeadersAreAnnouncedInTheKillFeed()
        {
            ServerClient leader = server.Player(Teams.Allies);
            ServerClient victim = server.Player(Teams.Axis);
            // Clients from earlier tests also hold kills and deaths, so the leader keeps killing
            // the victim until no other client ties or beats the leader's kills or the victim's
            // deaths.
            while (Host.Clients().Any(c => c != leader && c.Stats.Kills >= leader.Stats.Kills || c != victim && c.Stats.Deaths >= victim.Stats.Deaths))
            {
                server.Kill(leader, victim);
            }
            // The leader lines appear some time after the kills, so each line gets up to 120
            // seconds.
            Assert.True(server.WaitFor("[iPrintLn -> " + leader.Name + "] " + leader.Name + " ^2have got most kills! ^7[^3" + leader.Stats.Kills + "^7]", 120));
            Assert.True(server.WaitFor("[iPrintLn -> " + victim.Name + "] " + victim.Name + " ^2have got most deaths! ^7[^3" + victim.Stats.Deaths + "^7]", 120));
            // Each scan names its leader alone, so kill and death lines take turns in the feed.
            string[] feed = server.Out.ToString().Split('\n').Where(l => l.StartsWith("[iPrintLn -> ") && l.Contains(" ^2have got most ")).ToArray();
            for (int i = 1; i < feed.Length; i++)
            {
                Assert.NotEqual(feed[i - 1].Contains("most kills"), feed[i].Contains("most kills"));
            }
        }
    }
}
