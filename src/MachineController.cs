/*
 * Lets the player steer the claw by dragging the machine handle: while held, the handle tilts
 * toward the mouse and the claw moves toward the side of the handle the mouse is on. Releasing
 * springs the handle back and stops the claw. Presses and releases also move the scene's tutorial
 * step and timer.
 */
using UnityEngine;

public class MachineController : MonoBehaviour
{
    [SerializeField]
    private GameObject handle;
    bool controlled;
    int dir = 1;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        UpdateRotation();
    }

    void OnMouseDown() {
      SoundManager.PlaySFX(SoundManager.instance.putStuff);
      controlled = true;
      Claw.instance.ResetSpeed();
      // Step 1 becomes 2 on the first press; from step 1 on, pressing hides hints and resets the
      // timer to 3.
      if(ClawMachineScene.instance.step == 1) {
        ClawMachineScene.instance.step = 2;
      }
      if(ClawMachineScene.instance.step > 0) {
        ClawMachineScene.instance.HideAllTutorial();
        ClawMachineScene.instance.timer = 3;
      }
    }

    void OnMouseUp() {
      controlled = false;

      LeanTween.cancel(handle);
      LeanTween.rotateZ(handle, 0, 0.2f).setEaseOutElastic();
      Claw.instance.allowMove = false;
      if(ClawMachineScene.instance.step == 2 && Reg.tutorialIsRunning) {
        ClawMachineScene.instance.timer = 0;
        ClawMachineScene.instance.ShowTutorial(2);
      }
    }

    void UpdateRotation() {
      if(!controlled) return;
      float mouseX = ExtensionMethod.GetMouseUnitPos().x - handle.transform.position.x;
      // The tilt is applied only within 2 units of the handle: mouseX = 1 passes -20 to RotateZ;
      // farther out the tilt is left as is, but the claw still moves.
      if(mouseX > -2 && mouseX < 2) {
        handle.RotateZ(-mouseX * 20);
      }

      if(mouseX < 0) {
        // Switching sides restarts the claw's speed from zero so a reversal never keeps the old
        // speed; mouseX of exactly 0 keeps the previous direction.
        if(dir == 1) {
            Claw.instance.ResetSpeed();
        }
        dir = -1;
      }

      if(mouseX > 0) {
        if(dir == -1) {
            Claw.instance.ResetSpeed();
        }
        dir = 1;
      }

      Claw.instance.MoveClaw(dir);
    }
}
