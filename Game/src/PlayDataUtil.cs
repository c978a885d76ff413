/// <summary>
/// Tells whether useType hits targetType's weakness: Fire beats Earth, Earth beats Wind, Wind beats
/// Water, Water beats Fire, and Light and Dark beat each other; any other pair gives false.
/// </summary>
public static class PlayDataUtil
{
	public static bool CheckWeakElement(ElementType useType, ElementType targetType)
	{
		switch(useType)
		{
			case ElementType.Fire:
				return targetType == ElementType.Earth;
			case ElementType.Water:
				return targetType == ElementType.Fire;
			case ElementType.Wind:
				return targetType == ElementType.Water;
			case ElementType.Earth:
				return targetType == ElementType.Wind;
			case ElementType.Light:
				return targetType == ElementType.Dark;
			case ElementType.Dark:
				return targetType == ElementType.Light;
		}

		return false;
	}

}
