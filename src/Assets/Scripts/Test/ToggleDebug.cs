/*
 * While the game manager's debug flag is set, holding Left Alt shows the listed objects and
 * releasing it hides them again; with debug off nothing happens.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Scripts.Test
{
    public class ToggleDebug : MonoBehaviour
    {
        public List<GameObject> TargetGameObjects;

        void Update()
        {
            if (TestGameManager.Instance.debug)
            {
                if (Input.GetKeyDown(KeyCode.LeftAlt))
                {
                    TargetGameObjects.ForEach(go => { go.SetActive(true); });
                }

                if (Input.GetKeyUp(KeyCode.LeftAlt))
                {
                    TargetGameObjects.ForEach(go => { go.SetActive(false); });
                }
            }
        }
    }
}
