/*
 * When clicked, the coin stops its idle animation and sinks into the slot in two eased stages; on
 * arrival it plays the coin sound and sets coinInserted, which the claw needs before accepting
 * input. It then either shows the next tutorial hint or advances the scene step and sets its timer
 * to 3.
 */
using UnityEngine;

public class Coin : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    static System.Action eh;

    void OnMouseDown() {
      SoundManager.PlaySFX(SoundManager.instance.flop);
      // Removing the zoom component and cancelling tweens keeps them from fighting the insert
      // animation; disabling the collider prevents a second click restarting it.
      Destroy(GetComponent<ZoomInOutObject>());
      LeanTween.cancel(gameObject);
      GetComponent<CircleCollider2D>().enabled = false;
      ClawMachineScene.instance.HideAllTutorial();
      LeanTween.scale(gameObject, new Vector2(0.3f, 0.3f), 0.4f).setEaseInBack();
      LeanTween.moveY(gameObject, -3.8f, 0.5f).setEaseInBack().setOnComplete(()=> {
        LeanTween.delayedCall(0.05f, ()=> {
          LeanTween.moveY(gameObject, -4.9f, 0.4f).setEaseInBack().setOnComplete(()=> {
            SoundManager.PlaySFX(SoundManager.instance.coin, 1);
            ClawMachineScene.instance.coinInserted = true;

            if(Reg.tutorialIsRunning) {
              ClawMachineScene.instance.ShowNextTutorial();
            }else {
              ClawMachineScene.instance.step++;
              ClawMachineScene.instance.timer = 3;
            }
          });
        });
      });
    }
}
