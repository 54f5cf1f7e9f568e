// Stand-in for the DOTween library (DG.Tweening): DOFade on an Image fades its alpha over the
// duration, frame by frame, then runs its OnComplete callback. As in the library, tweens run on their
// own object, so a target that is hidden meanwhile does not stop them.
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tweener
    {
        internal TweenCallback onComplete;
    }

    public class DOTweenComponent : MonoBehaviour { }

    public static class ShortcutExtensions
    {
        static DOTweenComponent driver;

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            if (driver == null)
            {
                var go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                driver = go.AddComponent<DOTweenComponent>();
            }
            var tween = new Tweener();
            driver.StartCoroutine(Fade(target, endValue, duration, tween));
            return tween;
        }

        static IEnumerator Fade(Image target, float endValue, float duration, Tweener tween)
        {
            float start = target.color.a, elapsed = 0f;
            while (elapsed < duration)
            {
                yield return null;
                elapsed += Time.deltaTime;
                Color c = target.color;
                c.a = elapsed >= duration ? endValue : start + (endValue - start) * elapsed / duration;
                target.color = c;
            }
            tween.onComplete?.Invoke();
        }
    }

    public static class TweenSettingsExtensions
    {
        public static Tweener OnComplete(this Tweener tween, TweenCallback action)
        {
            tween.onComplete = action;
            return tween;
        }
    }
}
