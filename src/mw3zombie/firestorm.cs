/*
 * Announces a firestorm to everyone, then on a pool thread strikes each Axis player five times
 * with an explosion sound and 50 health per round, and finally tells the caller it is over.
 */
using System.Threading;
using Addon;

namespace mw3zombie
{
    // The firestorm: five strikes, a second apart, on every zombie.
    public class firestorm : CPlugin
    {
        public void firestormInit(ServerClient Client)
        {
            iPrintLnBold(Client.Name + " ^3called ^1FIRESTORM^3!", null);
            ThreadPool.QueueUserWorkItem(storm, Client);
        }

        private void storm(object arg)
        {
            ServerClient Client = (ServerClient)arg;
            for (int i = 0; i < 5; i++)
            {
                foreach (ServerClient zombie in GetClients())
                {
                    if (zombie.Team == Teams.Axis)
                    {
                        PlaySoundAtOrigin(new Vector(zombie.OriginX, zombie.OriginY, zombie.OriginZ), "exp_airstrike_bomb");
                        // Health is lowered directly with no floor: a 150-health zombie ends the
                        // five rounds at -100.
                        zombie.Other.Health = zombie.Other.Health - 50;
                    }
                }
                mw3shop.SafeSleep(1);
            }
            iPrintLnBold("^2FIRESTORM ^3is over.", Client);
        }
    }
}
