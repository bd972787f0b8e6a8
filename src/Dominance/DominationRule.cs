/*
 * Lists the rule values available in the Dominance namespace, stored as integers zero to fourteen
 * by declaration order.
 */
namespace Dominance
{
    public enum DominationRule
    {
        NoRed,
        NoGreen,
        NoBlue,
        NoYellow,
        NoPurple,
        NoPuff,
        NoAnimal,
        NoOddity,
        NoRobot,
        RandomPod,
        NoPlasma,
        NoSupers,
        NoAbilities,
        NoArtifact,
        DecayZone,
    }
}
