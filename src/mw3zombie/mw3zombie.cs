/*
 * Sends renderer glow and film settings to one player, each as a separate SetClientDvar call whose
 * text is the dvar name followed by the caller's value in double quotes, passed through unchanged.
 */
using Addon;

namespace mw3zombie
{
    // Rage mode's look: glow and film settings sent to one player, in the form mw3dvars uses.
    public class mw3zombie : CPlugin
    {
        public void setGlowTweaks(ServerClient Client, string enable, string bloomCutoff, string bloomDesaturation, string bloomIntensity, string radius)
        {
            // The one enable value switches both the tweak flag and its use flag, here for glow
            // and below for film.
            SetClientDvar(Client.ClientNum, "r_glowTweakEnable \"" + enable + "\"");
            SetClientDvar(Client.ClientNum, "r_glowUseTweaks \"" + enable + "\"");
            SetClientDvar(Client.ClientNum, "r_glowTweakBloomCutoff \"" + bloomCutoff + "\"");
            SetClientDvar(Client.ClientNum, "r_glowTweakBloomDesaturation \"" + bloomDesaturation + "\"");
            SetClientDvar(Client.ClientNum, "r_glowTweakBloomIntensity0 \"" + bloomIntensity + "\"");
            SetClientDvar(Client.ClientNum, "r_glowTweakRadius0 \"" + radius + "\"");
        }

        public void setFilmTweaks(ServerClient Client, string enable, string invert, string desaturation, string darkTint, string lightTint, string brightness, string contrast)
        {
            SetClientDvar(Client.ClientNum, "r_filmTweakEnable \"" + enable + "\"");
            SetClientDvar(Client.ClientNum, "r_filmUseTweaks \"" + enable + "\"");
            SetClientDvar(Client.ClientNum, "r_filmTweakInvert \"" + invert + "\"");
            SetClientDvar(Client.ClientNum, "r_filmTweakDesaturation \"" + desaturation + "\"");
            SetClientDvar(Client.ClientNum, "r_filmTweakDarkTint \"" + darkTint + "\"");
            // Tints are three numbers in one value, and the quotes keep them together, as in
            // r_filmTweakLightTint "1.0074 0.6901 0.3281".
            SetClientDvar(Client.ClientNum, "r_filmTweakLightTint \"" + lightTint + "\"");
            SetClientDvar(Client.ClientNum, "r_filmTweakBrightness \"" + brightness + "\"");
            SetClientDvar(Client.ClientNum, "r_filmTweakContrast \"" + contrast + "\"");
        }
    }
}
