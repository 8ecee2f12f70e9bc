/*
 * Gives each claw-machine ball a random egg id and matching sprite, then reacts to named trigger
 * zones: the catcher hands it to the claw, the exit stores its id and loads the maze, and the
 * changer makes it a solid falling body.
 */
using UnityEngine;

public class Ball : MonoBehaviour
{
    [HideInInspector]
    public int id;

    private void Start() {
        RandomColor();
    }

    void RandomColor() {
        id = Reg.GetRandomEgg();
        gameObject.ChangeSprite(Resources.Load<Sprite>("Sprites/MiniEggs/" + id));
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerEnter2D(Collider2D col) {
      if(col.name == "BallCatcher") {
        Claw.instance.CatchBall(gameObject);
        SoundManager.PlaySFX(SoundManager.instance.crack);
      }
      if(col.name == "BallExit") {
        Debug.Log("BALL EXIT");
        // MazeBall reads this value to pick its sprite, so it must be stored before the scene
        // change.
        Reg.currentBall = id;
        Scenes.Goto("MazeScene");
        Destroy(gameObject);
      }
      if(col.name == "RigidBodyChanger") {
        GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
        GetComponent<CircleCollider2D>().isTrigger = false;
        SoundManager.PlaySFX(SoundManager.instance.ballDrop);
      }
    }
}
