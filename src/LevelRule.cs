/// <summary>
/// Lists level rules; None comes first, so it is the default value.
/// </summary>
public enum LevelRule {

	None,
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
