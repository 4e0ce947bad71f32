/*
 * Waits each frame until the CriManaPlayer on this GameObject reports PlayEnd or the left mouse
 * button is pressed, then changes to m_nextScene.
 */
using UnityEngine;
using System.Collections;

namespace Framework
{
    public class OpeningMovieMain : MonoBehaviour
    {
        /// <summary> シーン推移後のシーン</summary>
        public SceneManager.Scene m_nextScene;

        private IEnumerator Start()
        {
            var mana = GetComponent<CriManaPlayer>();
            while (   mana.GetStatus() != CriManaPlayer.Status.PlayEnd
                   && Input.GetMouseButtonDown(0) == false)
            {
                yield return 0;
            }

            SceneManager.ChangeScene(m_nextScene.name, m_nextScene.type, m_nextScene.stack, 0.5f, true);
        }
    }
}
