// Stand-in for the Atom reward library's codes (AtomErrorCode: the game server's result codes for an Atom reward; PlatformType).
public enum AtomErrorCode
{
	ALREADY_REWARDED = 107020,
	ALREADY_REACHED = 107030,
}

public enum PlatformType
{
	Android = 2,
}
