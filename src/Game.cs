using UnityEngine;
using UnityEngine.UI;

// Состояние уровня - по одному объекту в сцене каждого уровня
public class Game : MonoBehaviour
{
    public enum GameState
    {
        Game,
        Win,
        Lose
    }

    public static Game Instance;

    public GameState state;
    public Button shootButton;              // кнопка выстрела
    public Image playerHealthBar;           // полоса здоровья игрока

    void Awake()
    {
        Instance = this;
    }

    public void Win()
    {
        state = GameState.Win;
        LevelsManager.SetLevelComplete(LevelsManager.CurrentLevel);
    }

    public void Lose()
    {
        state = GameState.Lose;
    }
}
