/*
 * Controls the ball in the maze scene: it shows the egg sprite chosen in the claw machine and is
 * pushed each frame by WASD and device tilt. On entering a hole it locks in place, slides and
 * shrinks into the hole, spawns effects and a flying point text, then fades out and loads the
 * ball-cracking scene.
 */
using UnityEngine;

public class MazeBall : MonoBehaviour
{
    bool allowMove = true;
    /// <summary>
    /// Each held key adds this force per frame and tilt adds acceleration times this, so keys and
    /// tilt stack; holding A and D together cancels out sideways.
    /// </summary>
    float speed = 0.002f;
    // Start is called before the first frame update
    void Start()
    {
      gameObject.ChangeSprite(Resources.Load<Sprite>("Sprites/MiniEggs/" + Reg.currentBall));

    }

    // Update is called once per frame
    void Update()
    {
      if(allowMove == false) return;

      if(Input.GetKey(KeyCode.A)) {
        GetComponent<Rigidbody2D>().AddForce(new Vector2(-speed, 0));
      }
      if(Input.GetKey(KeyCode.D)) {
        GetComponent<Rigidbody2D>().AddForce(new Vector2(speed, 0));
      }
      if(Input.GetKey(KeyCode.S)) {
        GetComponent<Rigidbody2D>().AddForce(new Vector2(0, -speed));
      }
      if(Input.GetKey(KeyCode.W)) {
        GetComponent<Rigidbody2D>().AddForce(new Vector2(0, speed));
      }

      // Without an accelerometer this reading is zero, so only the keys move the ball.
      GetComponent<Rigidbody2D>().AddForce(new Vector2(Input.acceleration.x * speed, Input.acceleration.y * speed));

    }

    void OnTriggerEnter2D(Collider2D col) {
      if(col.tag == "Hole" || col.tag == "SpecialHole") {
        // allowMove doubles as a once-only guard: another hole touched while the first animation
        // runs is ignored.
        if(allowMove == false) return;
        allowMove = false;
        // A static body stops physics from moving the ball while the tweens pull it to the hole's
        // centre.
        GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
        LeanTween.move(gameObject, col.transform.position, 0.2f);
        LeanTween.scale(gameObject, new Vector2(0.4f, 0.4f), 0.35f);
        
        LeanTween.delayedCall(0.15f, ()=> {
            // A normal hole shows 20 points; a special hole shows 100 and adds its own effect and
            // sound on top of the normal ones.
            int plusPoint = 20;
            if(col.tag == "SpecialHole") {
              plusPoint = 100;
              GameObject specialFX = Instantiate(Resources.Load<GameObject>("Prefabs/FX/SpecialHoleFX"));
              specialFX.transform.position = col.transform.position;
              SoundManager.PlaySFX(SoundManager.instance.longStar);   
            }
            
            GameObject fx = Instantiate(Resources.Load<GameObject>("Prefabs/FX/HoleFX"));
            fx.transform.position = col.transform.position;
            SoundManager.PlaySFX(SoundManager.instance.whip);   
            SoundManager.PlaySFX(SoundManager.instance.shortStar);


            GameObject flyingPoint = Instantiate(MazeScene.instance.flyingTextPrefabs);
            flyingPoint.GetComponent<FlyingText>().Set(plusPoint, col.transform.position);

            // The scene change waits for the fade so the effects and text stay visible.
            LeanTween.alpha(gameObject, 0, 0.75f).setOnComplete(()=>{
                Scenes.Goto("BallCrackingScene");   
            });
        });
      }
    }
}
