using UnityEngine;

public class MazeScene : MonoBehaviour
{
    public static MazeScene instance = null;
    public GameObject flyingTextPrefabs;
    [SerializeField] private GameObject maze;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        Scenes.FadeOut();
        // The theme bought and chosen in the shop.
        maze.ChangeSprite("Sprites/Maze/" + Reg.currentMaze);
    }
}
