/*
 * Runs a click-driven reveal: each accepted click advances step, which cracks the egg over five
 * clicks, eats the chocolate over the next five, then opens the capsule to show a gift picked at
 * random in Start. The allowClick flag blocks input while tweens run and stays false after the
 * capsule opens, so later clicks are ignored.
 */
using UnityEngine;
using UnityEngine.UI;

public class BallCrackingScene : MonoBehaviour {
    [SerializeField] private Sprite[] crackSprite;
    [SerializeField] private Sprite[] chocolateSprite;
    [SerializeField] private GameObject crackMark;
    [SerializeField] private GameObject ball;
    [SerializeField] private GameObject chocolate;
    [SerializeField] private GameObject topCapsule;
    [SerializeField] private GameObject bottomCapsule;
    [SerializeField] private GameObject gift;
    [SerializeField] private GameObject glitter;
    [SerializeField] private GameObject crackGlitter;
    [SerializeField] private GameObject finger;
    [SerializeField] private GameObject chocolateFX;
    [SerializeField] private GameObject giftGlitter;
    [SerializeField] private float[] chocolateFXPos;
    [SerializeField] private RectTransform finishButton;
    [SerializeField] private RectTransform collectionButton;
    [SerializeField] private RectTransform shopButton;
    /// <summary>
    /// Gift number from 1 to 30, since the int overload of Random.Range excludes 31. It selects
    /// both the sprite and the unlockedItem slot, so that array needs at least 31 entries.
    /// </summary>
    int giftNum;
	// Use this for initialization
	void Start () {
        Scenes.FadeOut();

        giftNum = Random.Range(1, 31);
        gift.GetSpriteRenderer().sprite = Resources.Load<Sprite>("Sprites/Gifts/Item (" + giftNum + ")");
        finishButton.MoveX(90);
        collectionButton.MoveX(-55);
        shopButton.MoveX(-55);
        GetEggColor();
        RandomCapsule();

        // Cleared so the next ClawMachineScene waits on its timer instead of showing its first
        // tutorial at once.
        Reg.tutorialIsRunning = false;
        Scenes.SceneVisit++;
    }

    void RandomCapsule()
    {
        int random = Random.Range(1, 4);
        // Top and bottom use the same random number so the two halves match.
        topCapsule.ChangeSprite("Sprites/Capsules/Top " + random);
        bottomCapsule.ChangeSprite("Sprites/Capsules/Bottom " + random);
    }

    void GetEggColor()
    {
        ball.ChangeSprite(Resources.Load<Sprite>("Sprites/Eggs/" + Reg.currentBall));
    }

    int step = 0;
    bool allowClick = true;
    // Update is called once per frame
    void Update () {
	}

    void OnMouseDown()
    {
        if (!allowClick) return;

        if (step < 5)
        {
            // Steps 0 to 4 read crackSprite[0..4], so that array needs five sprites.
            crackMark.GetSpriteRenderer().sprite = crackSprite[step];
            // On the fifth crack the ball and crack mark fade out and are destroyed after 0.5 s,
            // and clicks resume only at that point.
            if (step == 4)
            {
                allowClick = false;
                float delay = 0.5f;
                LeanTween.delayedCall(delay, () =>
                {
                    allowClick = true;
                });
                LeanTween.alpha(ball, 0, delay);
                LeanTween.alpha(crackMark, 0, delay);
                Destroy(ball, delay);
                Destroy(crackMark, delay);
                crackGlitter.SetActive(true);

                SoundManager.PlaySFX(SoundManager.instance.shortStar, 0.5f);
            }
            else
            {
                SoundManager.PlaySFX(SoundManager.instance.crack, 0.5f);
            }
            // The finger hint is removed on the second click, and the check skips it if it is
            // already gone.
            if (step == 1 && finger)
            {
                Destroy(finger);
            }
        }
        else if (step < 9)
        {
            // Steps 5 to 8 read chocolateSprite[1..4] and chocolateFXPos[0..3], and step 9 reads
            // chocolateFXPos[4].
            chocolate.GetSpriteRenderer().sprite = chocolateSprite[step - 4];
            GameObject fx = Instantiate(chocolateFX);
            fx.MoveY(chocolateFXPos[step - 5]);
            SoundManager.PlaySFX(SoundManager.instance.eat, 0.5f);
        }
        else if (step == 9)
        {
            Destroy(chocolate);
            GameObject fx = Instantiate(chocolateFX);
            fx.MoveY(chocolateFXPos[step - 5]);
            SoundManager.PlaySFX(SoundManager.instance.eat, 0.5f);
        }
        else if (step == 10)
        {
            allowClick = false;
            float delay = 0.5f;
            LeanTween.moveY(bottomCapsule, -1.3f, delay);
            LeanTween.moveY(topCapsule, 1.5f, delay);
            LeanTween.moveX(topCapsule, 0.5f, delay);
            LeanTween.rotateZ(topCapsule, -20, delay);
            SoundManager.PlaySFX(SoundManager.instance.putStuff, 0.8f);
            // At 0.25 s, halfway through the move, the capsule halves start fading and are
            // destroyed when the fade ends.
            LeanTween.delayedCall(delay / 2, () =>
            {
                LeanTween.alpha(bottomCapsule, 0, delay / 2);
                LeanTween.alpha(topCapsule, 0, delay / 2);
                LeanTween.alpha(bottomCapsule, 0, delay / 2);
                Destroy(bottomCapsule, delay / 2);
                Destroy(topCapsule, delay / 2);
            });
            // At about 0.33 s (0.5 / 1.5) the gift is marked unlocked and Reg.Save is called
            // before the gift starts to grow.
            LeanTween.delayedCall(delay / 1.5f, () =>
            {
                ItemManager.unlockedItem[giftNum] = 1;
                glitter.SetActive(true);
                giftGlitter.SetActive(true);
                Reg.Save();
                SoundManager.PlaySFX(SoundManager.instance.longStar, 0.5f);
                SoundManager.PlaySFX(SoundManager.instance.flop, 0.5f);
                // After the 1 s scale-up the three buttons slide in at 0, 0.2 and 0.4 s.
                LeanTween.scale(gift, new Vector2(1.5f, 1.5f), 1f).setEaseInOutBack().setOnComplete(() =>
                {
                    LeanTween.moveX(finishButton, -90, 0.5f).setEaseOutBack();
                    LeanTween.delayedCall(0.2f, () =>
                    {
                        LeanTween.moveX(collectionButton, 55, 0.5f).setEaseOutBack();
                    });
                    LeanTween.delayedCall(0.4f, () =>
                    {
                        LeanTween.moveX(shopButton, 150, 0.75f).setEaseOutBack();
                    });
                });
            });
        }
        // Counts every accepted click, including the one that disables input.
        step++;
    }

    public void GotoClawMachine()
    {
        // The click sound plays before the scene change starts.
        SoundManager.PlayButtonClick();
        Scenes.Goto("ClawMachineScene");
    }
}
