using UnityEngine;
using UnityEngine.EventSystems;

namespace ZenveTec
{
    public class MoreGamesButton : MonoBehaviour, IPointerClickHandler
    {
        // Start is called before the first frame update
        void Start()
        {
            // Hidden until the database step finishes; SyncActiveState then sets whether it shows.
            gameObject.SetActive(false);
            DatabaseManager.CallOnComplete(Init);
        }

        private void Init()
        {
            JalmevanAPI.MoreGames.SyncActiveState(gameObject);
        }

        // Update is called once per frame
        void Update()
        {
            
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            JalmevanAPI.LogEvent("click_more_games_button");
            JalmevanAPI.ShowMoreGames();
        }
    }
}
