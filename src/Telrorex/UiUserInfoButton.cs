/*
 * When clicked, asks UiManager to push the serialized prefab as new UI on the MiddleHigh panel
 * through a Push command.
 */
using UnityEngine;

namespace Telrorex
{
    public class UiUserInfoButton : MonoBehaviour
    {
        [SerializeField]
        private GameObject _prefab;

        public void OnClick()
        {
            var option = new Framework.UiManager.CommandOption
            {
                panel = Framework.UiManager.ePanel.MiddleHigh
            };

            Framework.UiManager.CommandReq(this, Framework.UiManager.eCommand.Push, _prefab, option);
        }
    }
}
