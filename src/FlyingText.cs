using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Points won in the maze: shows "+point", rises and fades, then goes. The points are added to the
/// money and saved.
/// </summary>
public class FlyingText : MonoBehaviour
{
    [SerializeField] private Text pointText;
    const float lifeTime = 1f;

    void Update()
    {
        Color color = pointText.color;
        color.a -= Time.deltaTime / lifeTime;
        pointText.color = color;
    }

    public void Set(int point, Vector3 position)
    {
        pointText.text = "+" + point;
        transform.position = position;
        LeanTween.moveY(gameObject, position.y + 1, lifeTime).setOnComplete(() => {
            Destroy(gameObject);
        });

        Reg.money += point;
        Reg.Save();
    }
}
