/*
 * Two pool-thread loops share two scan methods: each loop alternates a kill scan and a death scan,
 * and the string it passes ("none" or "bold") picks the small or the large print call. Each scan
 * walks the client list in order against a running maximum, so timing depends on both the loop
 * waits and the per-client pauses.
 */
using System.Threading;
using Addon;

namespace mw3zombiespam
{
	public class mw3msg : CPlugin
	{
		public override void OnServerLoad()
		{
            // Both loops run for the plugin's lifetime, since nothing ends them except an
            // exception.
            ThreadPool.QueueUserWorkItem(new WaitCallback(doMost));
            ThreadPool.QueueUserWorkItem(new WaitCallback(doMost4All));
		}
        private void doMost(object x)
        {
            Thread.Sleep(200);

            // The try wraps the whole loop, so one exception from a scan ends this loop for good
            // and is swallowed.
            try
            {
                while (true)
                {
                    // With two 20-second waits, each kind of announcement recurs every 40 seconds,
                    // offset by 20.
                    Thread.Sleep(20000);

                    this.getMostKillPlayer("none");

                    Thread.Sleep(20000);

                    this.getMostDeathPlayer("none");
                }
            }
            catch
            {
            }
        }
        private void doMost4All(object x)
        {
            Thread.Sleep(200);

            try
            {
                while (true)
                {
                    // With two 120-second waits, kills and deaths each come up every four minutes.
                    Thread.Sleep(120000);

                    this.getMostKillPlayer("bold");

                    Thread.Sleep(120000);

                    this.getMostDeathPlayer("bold");
                }
            }
            catch
            {
            }
        }

        private void getMostKillPlayer(string whereToPrint)
        {
            Thread.Sleep(200);

            try
            {
                int theMost = 0;
                ServerClient theDogg = null;

                foreach (ServerClient client in base.GetClients())
                {
                    // The highest count so far in list order; of tied clients the last one listed
                    // stays, and with all zero that is the last client.
                    if (client.Stats.Kills >= theMost)
                    {
                        theMost = client.Stats.Kills;
                        theDogg = client;
                    }
                    // At 200 ms per client, ten clients add about 2 seconds to each scan.
                    Thread.Sleep(200);
                }

                // Once the whole list is walked, the message goes to the leader alone. Any other
                // string prints nothing but still walks the list.
                if (whereToPrint == "bold")
                {
                    base.iPrintLnBold(theDogg.Name + " ^2have got most kills! ^7[^3" + theDogg.Stats.Kills + "^7]", theDogg);
                }
                if (whereToPrint == "none")
                {
                    base.iPrintLn(theDogg.Name + " ^2have got most kills! ^7[^3" + theDogg.Stats.Kills + "^7]", theDogg);
                }
            }
            catch
            {
            }
        }

        private void getMostDeathPlayer(string whereToPrint)
        {
            try
            {
                int theMost = 0;
                ServerClient theDogg = null;

                foreach (ServerClient client in base.GetClients())
                {
                    // Same running-maximum walk as the kill scan, over Deaths.
                    if (client.Stats.Deaths >= theMost)
                    {
                        theMost = client.Stats.Deaths;
                        theDogg = client;
                    }
                    Thread.Sleep(200);
                }

                if (whereToPrint == "bold")
                {
                    base.iPrintLnBold(theDogg.Name + " ^2have got most deaths! ^7[^3" + theDogg.Stats.Deaths + "^7]", theDogg);
                }
                if (whereToPrint == "none")
                {
                    base.iPrintLn(theDogg.Name + " ^2have got most deaths! ^7[^3" + theDogg.Stats.Deaths + "^7]", theDogg);
                }
            }
            catch
            {
            }
        }
    }
}
