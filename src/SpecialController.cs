/// <summary>
/// State of the special meter and the special move.
/// </summary>
public static class SpecialController
{
	public static bool IsSpecialEnabled;
	public static bool CanUseSpecial;
	public static bool IsComboActive;
	public static bool IsPlayerUpgraded;
	public static int SpecialMeter;
	public static int ComboCount;
}
