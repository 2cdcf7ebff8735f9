using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Coloring.Picnic
{
    /// <summary>
    /// Fades the sprites in, then plays the clip; hiding freezes the clip and fades the sprites
    /// out.
    /// </summary>
    public class PapaFixerController : MonoBehaviour
    {
        [SerializeField] private Animation anim;
        [SerializeField] private List<tk2dSprite> sprites = new List<tk2dSprite>();

        public void Show()
        {
            StartCoroutine( showAnim());
        }

        IEnumerator showAnim()
        {
            sprites.ForEach(delegate(tk2dSprite a) { a.SetAlpha(1,1f);});
            // Waits one second, the length of the fade-in, so the clip starts once the sprites are
            // fully visible.
            yield return new WaitForSeconds(1);
            anim[anim.clip.name].speed = 1;
            anim.Play();
        }

        public void Hide()
        {
            // The clip is frozen at its current frame by zero speed rather than stopped; showing
            // again sets the speed back and calls Play.
            anim[anim.clip.name].speed = 0;
            sprites.ForEach(delegate(tk2dSprite a) { a.SetAlpha(0,1f);});
        }
    }
}
