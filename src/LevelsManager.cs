using System.Collections.Generic;

// Прогресс прохождения уровней - хранится, пока работает программа
public static class LevelsManager
{
    public static int CurrentLevel;                                         // выбранный уровень
    private static readonly HashSet<int> completeLevels = new HashSet<int>();  // пройденные уровни

    /// <summary>
    /// Уровень открыт, если пройден предыдущий
    /// </summary>
    public static bool CheckLevelAccess(int level)
    {
        return CheckLevelComplete(level - 1);
    }

    public static bool CheckLevelComplete(int level)
    {
        return completeLevels.Contains(level);
    }

    public static void SetLevelComplete(int level)
    {
        completeLevels.Add(level);
    }
}
