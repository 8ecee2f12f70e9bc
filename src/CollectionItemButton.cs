/*
 * A collection grid cell that loads the gift sprite for its id, tints it black while ItemManager
 * holds 0 for that id and white otherwise, and opens the item viewer only when that value is not
 * 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class CollectionItemButton : MonoBehaviour
{
    [HideInInspector]
    public int id;
    [SerializeField]
    private Image icon;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnClick() {
      if(ItemManager.unlockedItem[id] == 0) return;
      CollectionScene.instance.ViewItem(icon.sprite);
    }

    public void Set(int _id) {
      id = _id;

      icon.sprite = Resources.Load<Sprite>("Sprites/Gifts/Item (" + id + ")");
      if(ItemManager.unlockedItem[id] == 0) {
        // A zero duration applies the tint at once, leaving a locked item as a black silhouette.
        LeanTween.color(icon.gameObject.GetRectTransform(), Color.black, 0);
      }else {
        LeanTween.color(icon.gameObject.GetRectTransform(), Color.white, 0);
      }
    }
}
