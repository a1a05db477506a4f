// Application.LoadLevel index of each scene; story chapter n is STORY_BASE + n
public enum eIngameScene
{
	LOGIN = 0,
	CARDPACK_SHOP = 1,
	MAIN_HOME = 2,
	HERO_SHOP = 3,
	DECK_EDIT = 4,
	TUTORIAL_1 = 5,
	TUTORIAL_2 = 6,
	TUTORIAL_3 = 7,
	TUTORIAL_4 = 8,
	ARENA = 9,
	ARENA_READY = 10,
	PVP_BATTLE = 11,
	HERO_WAR = 12,
	MIRROR = 13,
	STORY_BASE = 15,
}
