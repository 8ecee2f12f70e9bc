using UnityEngine;

public class BasePopUp : MonoBehaviour
{
    public void Hide(bool destroy)
    {
        gameObject.SetActive(false);
        if (destroy)
        {
            Destroy(gameObject);
        }
    }
}
