/// <summary>
/// The pet names by pet id (LocalizeType.PetName).
/// </summary>
public class PetNameTextManager : TextManagerBase
{
}
