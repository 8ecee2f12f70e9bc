/*
 * Moves the claw once a coin is inserted: A/D or the handle slide it sideways with rising speed
 * between two borders, and Space starts a grab. A grab is a chain of LeanTween callbacks: open the
 * arms and enable colliders, lower the pole, then close and raise. If Ball reports a catch during
 * the descent, the descent tween is cancelled and the ball is carried up, then moved to dropPos
 * and released. isGoingDown and isGoingUp block new moves and grabs while a cycle runs.
 */
using UnityEngine;

public class Claw : MonoBehaviour
{
    [SerializeField]
    private float leftBorder;
    [SerializeField]
    private float rightBorder;

    [SerializeField]
    private GameObject motorBody;
    [SerializeField]
    private GameObject pole;
    [SerializeField]
    private GameObject clawBody;
    [SerializeField]
    private GameObject topRightArm;
    [SerializeField]
    private GameObject bottomRightArm;
    [SerializeField]
    private GameObject topLeftArm;
    [SerializeField]
    private GameObject bottomLeftArm;
    [SerializeField]
    private GameObject ballCatcher;

    /// <summary>
    /// Set in Awake so Ball, Coin-driven scenes and MachineController can reach the claw; a second
    /// Claw would overwrite it.
    /// </summary>
    public static Claw instance;

    /// <summary>
    /// Only ResetSpeed sets this, and key or handle release clears it, so each movement starts with
    /// a fresh press.
    /// </summary>
    [HideInInspector]
    public bool allowMove = false;
    bool isGoingDown;
    bool isGoingUp;
    float movementSpeed;
    /// <summary>
    /// MoveClaw adds accelaration once per call while below this cap, so from 0 the speed reaches
    /// about 0.05 units per frame after roughly 50 frames.
    /// </summary>
    float maxMovementSpeed = 0.05f;
    float accelaration = 0.001f;

    GameObject connectedBall = null;
    /// <summary>
    /// World x position where a carried ball is released.
    /// </summary>
    float dropPos = 2.07f;

    void Awake() {
        instance = this;
    }

    void Start() {
        DeactiveClawCollider();
    }

    // Update is called once per frame
    void Update()
    {
        if(!ClawMachineScene.instance.coinInserted) return;
        UpdateMovement();
    }

    void UpdateMovement() {
      // A new press restarts from zero speed and re-enables movement.
      if(Input.GetKeyDown(KeyCode.A) ||
         Input.GetKeyDown(KeyCode.D)) {
        ResetSpeed();
      }

      if(Input.GetKeyUp(KeyCode.A) ||
         Input.GetKeyUp(KeyCode.D)) {
        allowMove = false;
      }

      if(Input.GetKeyUp(KeyCode.Space)) {
        GetPrize();
      }

      if(Input.GetKey(KeyCode.A)) {
        MoveClaw(-1);
      }
      else if(Input.GetKey(KeyCode.D)) {
        MoveClaw(1);
      }
    }

    public void MoveClaw(int dir) {
      if(!ClawMachineScene.instance.coinInserted) return;
      if(!allowMove) return;
      if(isGoingDown || isGoingUp) return;
      if(connectedBall) return;

      // Speed keeps ramping even while the claw sits at a border, because the border checks come
      // after.
      if(movementSpeed < maxMovementSpeed) {
        movementSpeed += accelaration;
      }

      // Borders only block moving further outward, so the claw can always move back inside.
      if(transform.position.x <= leftBorder && dir == -1) return;
      if(transform.position.x >= rightBorder && dir == 1) return;
      gameObject.SlideX(movementSpeed * dir);
    }

    public void ResetSpeed() {
        movementSpeed = 0;
        allowMove = true;
    }

    public void GetPrize() {
      if(!ClawMachineScene.instance.coinInserted) return;
      if(isGoingDown || isGoingUp) return;
      ClawMachineScene.instance.step++;
      ClawMachineScene.instance.HideAllTutorial();
      SoundManager.PlaySFX(SoundManager.instance.flop);
      isGoingDown = true;
      OpenClaw();
      ActiveClawCollider();

      // CatchBall clears isGoingDown and cancels this tween, so this completion only acts when
      // nothing was caught on the way down.
      LeanTween.moveLocalY(pole, 1.6f, 1.5f).setOnComplete(()=> {
        if(isGoingDown) {
          isGoingDown = false;
          isGoingUp = true;

          // During this 1 s wait isGoingDown is already false, so CatchBall ignores balls touching
          // the catcher.
          LeanTween.delayedCall(1f, ()=> {
            CloseClaw();

            LeanTween.moveLocalY(pole, 6.5f, 1.8f).setOnComplete(()=> {
              if(connectedBall) {
                DropBall();
              }else {
                isGoingUp = false;
              }
            });
          });
        }
      });
    }

    /// <summary>
    /// Accepts only the first ball, and only while the claw is descending.
    /// </summary>
    public void CatchBall(GameObject ball) {
      if(!ClawMachineScene.instance.coinInserted) return;
      if(connectedBall != null) return;
      if(!isGoingDown) return;
      connectedBall = ball;
      // Parenting to the catcher makes the ball follow the pole; the tween centres it on the
      // catcher, and the static body with a disabled collider keeps physics from pulling it away.
      connectedBall.transform.SetParent(ballCatcher.transform);
      LeanTween.moveLocal(connectedBall, Vector2.zero, 0.075f);
      connectedBall.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
      connectedBall.GetComponent<CircleCollider2D>().enabled = false;

      isGoingDown = false;
      isGoingUp = true;
      CloseClaw();

      // Stops the descent so its completion callback never runs and the claw rises from the point
      // of the catch.
      LeanTween.cancel(pole);
      LeanTween.delayedCall(0.35f, ()=> {
        LeanTween.moveLocalY(pole, 6.5f, 2f).setOnComplete(()=> {
          if(connectedBall) {
            DropBall();
          }else {
            isGoingUp = false;
          }
        });
      });
    }

    void DropBall() {
        ClawMachineScene.instance.RemoveCollider();
        // The value named speed is a duration: at x = 5.67, len is 3.6 and the move takes 3.6 /
        // 1.8 = 2 s, so farther claws move faster.
        float len = Mathf.Abs(transform.position.x - dropPos);
        float speed = len / 1.8f;
        // Steps run in order: 0.25 s pause, start the move, wait its duration, release the ball,
        // wait 0.3 s, close the arms.
        LTSeq seq = LeanTween.sequence(true);
        seq.append(0.25f);

        seq.append(()=> {
            LeanTween.moveX(gameObject, dropPos, speed);
        });
        seq.append(speed);

        seq.append(()=> {
            OpenClaw();
            // Re-enabled as a dynamic trigger, the ball falls without bumping the arms and can
            // still raise trigger events such as BallExit.
            connectedBall.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
            connectedBall.GetComponent<CircleCollider2D>().enabled = true;
            connectedBall.GetComponent<CircleCollider2D>().isTrigger = true;
        });
        seq.append(0.3f);
        seq.append(()=> { 
            CloseClaw();
        });
    }

    void OpenClaw() {
      LeanTween.rotateZ(topRightArm, 25, 0.3f);
      LeanTween.rotateZ(bottomRightArm, 35, 0.3f);
      LeanTween.rotateZ(bottomLeftArm, -35, 0.3f);
      LeanTween.rotateZ(topLeftArm, -25, 0.3f);
    }

    void CloseClaw() {
      LeanTween.rotateZ(bottomRightArm, 0, 0.3f);
      LeanTween.rotateZ(topRightArm, 0, 0.3f);
      LeanTween.rotateZ(bottomLeftArm, 0, 0.3f);
      LeanTween.rotateZ(topLeftArm, 0, 0.3f);
      DeactiveClawCollider();
    }

    void ActiveClawCollider() {
      // The catcher box is only enabled during a grab, so balls can only reach CatchBall then;
      // solid arms can push balls while open.
      ballCatcher.GetComponent<BoxCollider2D>().enabled = true;
      topRightArm.GetComponent<PolygonCollider2D>().isTrigger = false;
      bottomRightArm.GetComponent<PolygonCollider2D>().isTrigger = false;
      topLeftArm.GetComponent<PolygonCollider2D>().isTrigger = false;
      bottomLeftArm.GetComponent<PolygonCollider2D>().isTrigger = false;
    }

    void DeactiveClawCollider() {
      // As triggers the arms pass through balls while the claw is idle or closed.
      ballCatcher.GetComponent<BoxCollider2D>().enabled = false;
      topRightArm.GetComponent<PolygonCollider2D>().isTrigger = true;
      bottomRightArm.GetComponent<PolygonCollider2D>().isTrigger = true;
      topLeftArm.GetComponent<PolygonCollider2D>().isTrigger = true;
      bottomLeftArm.GetComponent<PolygonCollider2D>().isTrigger = true;
    }
}
