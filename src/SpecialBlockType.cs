/// <summary>
/// Serializable enum of special block kinds; members are stored by their integer position, so order
/// matters.
/// </summary>
[System.Serializable]
public enum SpecialBlockType
{
	HealthBlock,
	EnergyBlock,
	BoomBlock,
	BeamBlock,
	PrismBlock,
	GooeyBlock,
	HorcruxBlock
}
