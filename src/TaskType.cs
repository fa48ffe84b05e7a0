/// <summary>
/// The kinds of mission task; deeds report progress by type.
/// </summary>
public enum TaskType
{
	None,
	Eat,
	KillPeacefulAnimal,
	KillPredator,
	KillBoss,
	FindFemale,
	GetChildToAGroup,
	MoveFemaleToHome,
	MakeAChild,
	GrowAChild
}
