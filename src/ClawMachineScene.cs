/*
 * Drives the claw machine scene: a static instance lets other code reach it, Start loads the
 * machine sprites from Reg.currentMachine and schedules the tutorial, and clicks push nearby balls
 * once a coin is inserted. Tutorial panels are shown by index through step, either at once when a
 * tutorial is running or after a four-second timer counted down in Update.
 */
using UnityEngine;

public class ClawMachineScene : MonoBehaviour {
    public static ClawMachineScene instance = null;
    [HideInInspector] public bool coinInserted = false;
    [SerializeField] private GameObject[] tutorial;
    [HideInInspector] public int step = 0;
    [SerializeField] private GameObject frontBox;
    [SerializeField] private GameObject backBox;
    private GameObject[] balls;
    [HideInInspector] public float timer = 0;
    void Awake()
    {
        instance = this;
    }
    // Use this for initialization
    void Start () {
        Scenes.FadeOut();

        if (Reg.tutorialIsRunning)
        {
            ShowTutorial(0);
        }
        else
        {
            timer = 4;
        }
        frontBox.ChangeSprite("Sprites/Machine/" + Reg.currentMachine + "/Front");
        backBox.ChangeSprite("Sprites/Machine/" + Reg.currentMachine + "/Back");
	}
	
	// Update is called once per frame
	void Update () {
        UpdateTutorial();
    }

    void OnMouseDown()
    {
        if (!coinInserted) return;
        // Balls are looked up once, on the first click, and then cached.
        if (balls == null)
        {
            balls = GameObject.FindGameObjectsWithTag("Ball");
        }
        // Clicks lower on screen push harder upward: at mouse y -2 the upward force is 200 + 160 =
        // 360, and at y 2 it is 40. Only balls within 1 unit of the pointer are pushed.
        float gravity = ExtensionMethod.GetMouseUnitPos().y*-80;
        for (int i = 0; i < balls.Length; i++)
        {
            if(Vector2.Distance(balls[i].transform.position, ExtensionMethod.GetMouseUnitPos())<=1)
            balls[i].GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-500, 500), 200+gravity));
        }
        SoundManager.PlaySFX(SoundManager.instance.punch, 0.5f);
        SoundManager.PlaySFX(SoundManager.instance.ballBounce, 0.5f);
    }
    
    public void RemoveCollider()
    {
        GetComponent<BoxCollider2D>().enabled = false;
    }

    void UpdateTutorial()
    {
        if (timer > 0)
        {
            timer -= Time.deltaTime;
            if (timer <= 0 && step < tutorial.Length)
            {
                ShowTutorial(step);
            }
        }
    }

    public void HideAllTutorial()
    {
        timer = 0;
        for (int i = 0; i < tutorial.Length; i++)
        {
            tutorial[i].SetActive(false);
        }
    }

    public void ShowTutorial(int tutorialNum)
    {
        timer = 0;
        tutorial[tutorialNum].SetActive(true);
    }

    public void ShowNextTutorial()
    {
        timer = 0;
        // Advances without hiding the current panel and stops silently past the last one.
        step++;
        if (step >= tutorial.Length) return;
        tutorial[step].SetActive(true);
    }
}
