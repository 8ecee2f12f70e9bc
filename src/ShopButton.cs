/*
 * Shows and handles one shop item, picked by categoryNumber (0 egg sets, 1 machines, 2 maze
 * themes) and id. UpdateButton reads the price and the category's current and unlocked state from
 * Reg, then sets the label, check mark and whether the button can be clicked. OnClick either
 * selects an item that is already unlocked, or opens a not-enough-money notification or a purchase
 * confirmation. BuyConfirmed, the confirmation's callback, unlocks, selects, charges and saves.
 * UpdateButton must run before OnClick, because it sets price and alreadyUnlocked.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopButton : MonoBehaviour
{
    [SerializeField] int categoryNumber;
    [SerializeField] int id;
    [SerializeField] Text priceText;
    [SerializeField] GameObject textHolder;
    [SerializeField] GameObject checkSign;

    Image icon;
    int price;
    int currentItem;
    int[] unlocked;
    bool alreadyUnlocked;

    void Awake()
    {
        // GetChild(1) is the second child, so the prefab must have at least two children.
        icon = transform.GetChild(1).GetComponent<Image>();
    }

    void Start()
    {
        // For example, category 1 and id 3 load "Sprites/Shop/1/3".
        icon.sprite = Resources.Load<Sprite>("Sprites/Shop/" + categoryNumber + "/" + id);
    }

    void Update()
    {

    }

    public void UpdateButton()
    {
        price = Reg.upgradePrices[categoryNumber][id];
        priceText.text = price.ToString();

        if (categoryNumber == 0) currentItem = Reg.currentEggSet;
        if (categoryNumber == 1) currentItem = Reg.currentMachine;
        if (categoryNumber == 2) currentItem = Reg.currentMaze;

        // An entry of 1 in the category's array marks that id as unlocked.
        if (categoryNumber == 0) unlocked = Reg.unlockedEggSet;
        if (categoryNumber == 1) unlocked = Reg.unlockedMachine;
        if (categoryNumber == 2) unlocked = Reg.unlockedMaze;

        // Restore the purchasable look first, so a button that was the current item before goes
        // back to normal.
        GetComponent<Button>().interactable = true;
        checkSign.SetActive(false);
        textHolder.ChangeImageSprite(ShopScene.instance.buttonActive);

        if (id == currentItem)
        {
            checkSign.SetActive(true);
            textHolder.ChangeImageSprite(ShopScene.instance.buttonInactive);
            priceText.text = "USED";
            GetComponent<Button>().interactable = false;
        }
        else if (unlocked[id] == 1)
        {
            // Unlocked but not in use: a click selects the item without charging.
            priceText.text = "USE";
            alreadyUnlocked = true;
        }
    }

    public void OnClick()
    {
        if (alreadyUnlocked)
        {
            if (categoryNumber == 0) Reg.currentEggSet = id;
            if (categoryNumber == 1) Reg.currentMachine = id;
            if (categoryNumber == 2) Reg.currentMaze = id;
            ShopScene.instance.UpdatePanel(categoryNumber);
            SoundManager.PlaySFX(SoundManager.instance.flop, 0.5f);
            SoundManager.PlaySFX(SoundManager.instance.shortStar, 0.5f);
        }
        else
        {
            // Only the price is checked here; money is deducted later, in BuyConfirmed.
            if (Reg.money < price)
            {
                GameObject notification = Instantiate(Resources.Load<GameObject>("Prefabs/UI/Notification"));
                notification.GetComponent<Notification>().Set("You don't have enough money to buy this item");
                SoundManager.PlaySFX(SoundManager.instance.foridden, 0.5f);
            }
            else
            {
                GameObject buyConfirm = Instantiate(Resources.Load<GameObject>("Prefabs/UI/BuyConfirmation"));
                string reward = "Egg Set";
                if (categoryNumber == 1) reward = "Machine Set";
                if (categoryNumber == 2) reward = "Maze Theme";
                // BuyConfirmed goes to the confirmation as a callback, which does the purchase.
                buyConfirm.GetComponent<BuyConfirmation>().Set(BuyConfirmed, icon.sprite, price, reward);
            }

            SoundManager.PlayButtonClick();
            SoundManager.PlaySFX(SoundManager.instance.swhoop, 0.25f);
        }
    }

    void BuyConfirmed()
    {
        if (categoryNumber == 0)
        {
            Reg.unlockedEggSet[id] = 1;
            Reg.currentEggSet = id;
        }
        else if (categoryNumber == 1)
        {
            Reg.unlockedMachine[id] = 1;
            Reg.currentMachine = id;
        }
        else if (categoryNumber == 2)
        {
            Reg.unlockedMaze[id] = 1;
            Reg.currentMaze = id;
        }

        SoundManager.PlaySFX(SoundManager.instance.cashReg, 0.5f);
        SoundManager.PlayButtonClick();

        ShopScene.instance.UpdatePanel(categoryNumber);
        Reg.money -= price;
        // Unlock, selection and deducted money are saved together.
        Reg.Save();
    }
}
