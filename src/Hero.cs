/// <summary>
/// A hero unit: the component of the "HeroUnit" prefab that pageDefence creates for each hero.
/// </summary>
public class Hero : Unit
{
}
