using UnityEngine;
using UnityEngine.UI;

public class CollectionScene : MonoBehaviour
{
    public static CollectionScene instance = null;
    [SerializeField] private GameObject itemButtonPrefab;
    [SerializeField] private Transform content;
    [SerializeField] private GameObject viewer;
    [SerializeField] private Image viewerImage;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        Scenes.FadeOut();
        for (int i = 1; i <= ItemManager.TotalItem; i++)
        {
            GameObject button = Instantiate(itemButtonPrefab);
            button.name = "Item" + i;
            button.transform.SetParent(content);
            button.GetComponent<CollectionItemButton>().Set(i);
        }
    }

    public void ViewItem(Sprite sprite)
    {
        viewerImage.sprite = sprite;
        viewer.SetActive(true);
    }
}
