using UnityEngine;
using UnityEngine.UI;

public class Notification : MonoBehaviour
{
    [SerializeField] private Text messageText;
    const float showTime = 2f;

    public void Set(string message)
    {
        messageText.text = message;
        Destroy(gameObject, showTime);
    }
}
