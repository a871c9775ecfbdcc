/// <summary>The kinds of character: the elements, the specials, the regular enemy and the bosses.</summary>
public enum EElement
{
	GRASS,
	FIRE,
	LIGHTNING,
	ICE,
	EARTH,
	GOLD,
	SENSEI,
	ENEMY,
	BOSS1,
	BOSS2
}
