using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// The figures of the current run.
/// </summary>
public static class GameStats
{
	public static ObscuredInt CurrentScore;
	public static int SuperMovesThisGame;
	public static int BestCombo;
	public static int CoinsThisGame;
	public static int ChargersCollectedTotal;
	public static int ChargersCollectedThisGame;
}
