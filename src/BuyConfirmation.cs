/*
 * Shows a purchase prompt with the item name, price and icon, and keeps the purchase callback
 * until the player confirms; confirming runs it and then hides the popup through its BasePopUp
 * component.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyConfirmation : MonoBehaviour
{
    [SerializeField]
    private Text confirmationText;
    [SerializeField]
    private Image icon;
    System.Action pendingAction;
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Set(System.Action action, Sprite spriteIcon, int price, string itemName) {
      confirmationText.text = "ARE YOU SURE YOU WANT TO BUY THIS " + itemName + " FOR " + price + "?";
      icon.sprite = spriteIcon;
      pendingAction = action;
    }

    public void ClickYes() {
      // Before any Set call there is no action, so Yes does nothing and the popup stays open.
      if(pendingAction != null) {
        pendingAction();
        GetComponent<BasePopUp>().Hide(true);
      }
    }
}
