/*
 * Pushes a fixed list of client settings to a player each time that player spawns. The spawn hook
 * passes the client to one private method, which sends every name and value pair through
 * SetClientDvar, addressed by the client's number. No state is kept between calls, so each spawn
 * sends the whole list again.
 */
using Addon;

namespace mw3zombiedvars
    {
    /// <summary>
    /// OnPlayerSpawned and SetClientDvar both come from the CPlugin base class, since neither is
    /// defined here.
    /// </summary>
    public class mw3dvars : CPlugin
        {
        /// <summary>
        /// Only the client passed in receives the settings; other players are not touched.
        /// </summary>
        public override void OnPlayerSpawned(ServerClient Client)
            {
            dvars(Client);
            }
        private void dvars(ServerClient Client)
            {
            // Each argument is one verbatim string made of the setting name, a space, then the
            // value in double quotes, written as doubled quotes inside the @ literal, so this
            // sends cg_scoreboardfont with the value "9".
            SetClientDvar(Client.ClientNum, @"cg_scoreboardfont ""9""");
            SetClientDvar(Client.ClientNum, @"cg_teamcolor_allies ""0 0 1""");
            SetClientDvar(Client.ClientNum, @"cg_teamcolor_axis ""1 0 0""");
            SetClientDvar(Client.ClientNum, @"r_drawsun ""0""");
            SetClientDvar(Client.ClientNum, @"sm_sunenable ""0""");
            SetClientDvar(Client.ClientNum, @"ui_allow_teamchange ""0""");
            SetClientDvar(Client.ClientNum, @"scr_maxPerPlayerExplosives ""999""");
            SetClientDvar(Client.ClientNum, @"scr_diehard ""1""");
            SetClientDvar(Client.ClientNum, @"g_TeamTitleColor_EnemyTeam ""1 0 0""");
            SetClientDvar(Client.ClientNum, @"g_TeamTitleColor_MyTeam ""0 0 1""");
            SetClientDvar(Client.ClientNum, @"g_TeamName_Allies ""^5Survivors...""");
            SetClientDvar(Client.ClientNum, @"g_TeamName_Axis ""^1ZOMBIES!""");
            SetClientDvar(Client.ClientNum, @"scr_diehard ""1""");
            SetClientDvar(Client.ClientNum, @"g_ScoresColor_Allies ""0 1 0""");
            SetClientDvar(Client.ClientNum, @"g_ScoresColor_Axis ""1 0 0""");
            SetClientDvar(Client.ClientNum, @"scr_player_sprinttime ""60""");
            SetClientDvar(Client.ClientNum, @"cg_ColorBlind_MyTeam ""0 0 1""");
            SetClientDvar(Client.ClientNum, @"cg_ColorBlind_EnemyTeam ""1 0 0""");
            SetClientDvar(Client.ClientNum, @"con_typewriterColorBase ""1 0 0""");
            // These colour values have four space-separated components, all zero, while the team
            // colours above have three.
            SetClientDvar(Client.ClientNum, @"lowAmmoWarningColor1 ""0 0 0 0""");
            SetClientDvar(Client.ClientNum, @"lowAmmoWarningColor2 ""0 0 0 0""");
            SetClientDvar(Client.ClientNum, @"lowAmmoWarningNoAmmoColor1 ""0 0 0 0""");
            SetClientDvar(Client.ClientNum, @"lowAmmoWarningNoAmmoColor2 ""0 0 0 0""");
            SetClientDvar(Client.ClientNum, @"lowAmmoWarningNoReloadColor1 ""0 0 0 0""");
            SetClientDvar(Client.ClientNum, @"lowAmmoWarningNoReloadColor2 ""0 0 0 0""");
            SetClientDvar(Client.ClientNum, @"laserDebug ""1""");
            SetClientDvar(Client.ClientNum, @"laserLight ""1""");
            SetClientDvar(Client.ClientNum, @"cg_laserOn ""1""");
            SetClientDvar(Client.ClientNum, @"r_brightness ""-0.2""");
            // The value is quoted so that its spaces stay part of one value and do not split the
            // message.
            SetClientDvar(Client.ClientNum, @"didyouknow ""^2Welcome to the zombie survival!""");
            SetClientDvar(Client.ClientNum, @"con_typewriterColorBase ""1 0 0""");
            SetClientDvar(Client.ClientNum, @"con_typewriterColorGlowUpdated ""1 0 0""");
            SetClientDvar(Client.ClientNum, @"con_typewriterColorGlowCompleted ""1 0 0""");
            SetClientDvar(Client.ClientNum, @"con_typewriterColorGlowFailed ""1 0 0""");
            }
        }
    }
