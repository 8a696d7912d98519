/*
 * Keeps one popup message and the game time it expires at; each call replaces both and also writes
 * the message to the Unity log.
 */
using UnityEngine;

namespace TellaDor.Services
{
    public class GUIService : IGUIService
    {
        private string _popupMessage;
        private float _popupHideTime;

        // The popup's text while it is shown, else null.
        public string PopupMessage => Time.time < _popupHideTime ? _popupMessage : null;

        public void ShowMessageInPopupForSeconds(string message, float seconds)
        {
            _popupMessage = message;
            // E.g. at Time.time 10 with 3 seconds the message is shown until 13; zero or fewer
            // seconds never show it.
            _popupHideTime = Time.time + seconds;
            Debug.Log("Popup: " + message);
        }
    }
}
