using UnityEngine;

public class ShopScene : MonoBehaviour
{
    public static ShopScene instance = null;
    public Sprite buttonActive;
    public Sprite buttonInactive;
    // One panel a category (egg sets, machines, maze themes), holding that category's ShopButtons.
    [SerializeField] private GameObject[] panels;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        Scenes.FadeOut();
        for (int i = 0; i < panels.Length; i++)
        {
            UpdatePanel(i);
        }
    }

    public void UpdatePanel(int category)
    {
        Transform panel = panels[category].transform;
        for (int i = 0; i < panel.childCount; i++)
        {
            panel.GetChild(i).GetComponent<ShopButton>().UpdateButton();
        }
    }
}
