// Stand-in for DOTween's shortcut extensions (DG.Tweening.ShortcutExtensions / ShortcutExtensions46): the DO* calls on Transform, RectTransform, Graphic and Text.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        // A tween on target that, when it starts, captures its start value and returns the setter for eased progress k (1 = end).
        private static Tweener Make(UnityEngine.Object target, float duration, Func<Action<float>> begin)
        {
            return DOTween.Add(new Tweener(target, duration, begin));
        }

        private static float Snap(float v, bool snapping)
        {
            return snapping ? (float)Math.Round(v) : v;
        }

        private static Vector3 Lerp(Vector3 a, Vector3 b, float k, bool snapping = false)
        {
            return new Vector3(Snap(a.x + (b.x - a.x) * k, snapping), Snap(a.y + (b.y - a.y) * k, snapping), Snap(a.z + (b.z - a.z) * k, snapping));
        }

        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
        {
            return Make(t, duration, () =>
            {
                Vector3 s = t.position;
                return k => t.position = k >= 1f ? endValue : Lerp(s, endValue, k, snapping);
            });
        }

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
        {
            return Make(t, duration, () =>
            {
                Vector3 s = t.localPosition;
                return k => t.localPosition = k >= 1f ? endValue : Lerp(s, endValue, k, snapping);
            });
        }

        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration, bool snapping = false)
        {
            return Make(t, duration, () =>
            {
                float s = t.localPosition.x;
                return k =>
                {
                    Vector3 p = t.localPosition;
                    p.x = k >= 1f ? endValue : Snap(s + (endValue - s) * k, snapping);
                    t.localPosition = p;
                };
            });
        }

        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false)
        {
            return Make(t, duration, () =>
            {
                float s = t.localPosition.y;
                return k =>
                {
                    Vector3 p = t.localPosition;
                    p.y = k >= 1f ? endValue : Snap(s + (endValue - s) * k, snapping);
                    t.localPosition = p;
                };
            });
        }

        // Moves by byValue in world space, adding only its own change each frame so that other tweens on the same object still apply.
        public static Tweener DOBlendableMoveBy(this Transform t, Vector3 byValue, float duration, bool snapping = false)
        {
            return Make(t, duration, () =>
            {
                Vector3 done = Vector3.zero;
                return k =>
                {
                    Vector3 now = Lerp(Vector3.zero, byValue, k, snapping);
                    t.position = t.position + (now - done);
                    done = now;
                };
            });
        }

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        {
            return Make(t, duration, () =>
            {
                Vector3 s = t.localScale;
                return k => t.localScale = k >= 1f ? endValue : Lerp(s, endValue, k);
            });
        }

        public static Tweener DOScale(this Transform t, float endValue, float duration)
        {
            return t.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        // Turns to the euler angles endValue, each axis the short way round.
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Make(t, duration, () =>
            {
                Vector3 s = t.eulerAngles;
                Vector3 d = new Vector3(Delta(s.x, endValue.x), Delta(s.y, endValue.y), Delta(s.z, endValue.z));
                return k => t.eulerAngles = k >= 1f ? endValue : s + d * k;
            });
        }

        private static float Delta(float from, float to)
        {
            float d = (to - from) % 360f;
            if (d > 180f)
            {
                d -= 360f;
            }
            else if (d < -180f)
            {
                d += 360f;
            }
            return d;
        }

        // Moves from the current position through the waypoints in order, at an even speed along the lines between them.
        public static Tweener DOPath(this Transform t, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            Vector3[] points = (Vector3[])path.Clone();
            return Make(t, duration, () =>
            {
                Vector3[] p = new Vector3[points.Length + 1];
                p[0] = t.position;
                Array.Copy(points, 0, p, 1, points.Length);
                float[] len = new float[p.Length];
                for (int i = 1; i < p.Length; i++)
                {
                    Vector3 d = p[i] - p[i - 1];
                    len[i] = len[i - 1] + (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
                }
                float total = len[len.Length - 1];
                return k =>
                {
                    if (k >= 1f || total <= 0f)
                    {
                        t.position = p[p.Length - 1];
                        return;
                    }
                    float at = total * k;
                    int i = 1;
                    while (i < p.Length - 1 && len[i] < at)
                    {
                        i++;
                    }
                    float seg = len[i] - len[i - 1];
                    t.position = seg <= 0f ? p[i] : Lerp(p[i - 1], p[i], (at - len[i - 1]) / seg);
                };
            });
        }

        public static int DOComplete(this Component target, bool withCallbacks = false)
        {
            return DOTween.ForTarget(target, DOTween.Complete);
        }

        public static int DOPause(this Component target)
        {
            return DOTween.ForTarget(target, tw => tw.paused = true);
        }
    }

    public static class ShortcutExtensions46
    {
        /// <summary>
        /// snapping is ignored in this stub: the position always eases freely. DOTween rounds the
        /// values to whole numbers when snapping is true.
        /// </summary>
        public static Tweener DOAnchorPos(this RectTransform t, Vector2 endValue, float duration, bool snapping = false)
        {
            return DOTween.Add(new Tweener(t, duration, () =>
            {
                Vector2 s = t.anchoredPosition;
                return k => t.anchoredPosition = k >= 1f ? endValue
                    : new Vector2(s.x + (endValue.x - s.x) * k, s.y + (endValue.y - s.y) * k);
            }));
        }

        /// <summary>
        /// snapping is ignored here too, unlike DOTween, which snaps each axis to whole numbers
        /// when snapping is true.
        /// </summary>
        public static Tweener DOAnchorPos3D(this RectTransform t, Vector3 endValue, float duration, bool snapping = false)
        {
            return DOTween.Add(new Tweener(t, duration, () =>
            {
                Vector3 s = t.anchoredPosition3D;
                return k => t.anchoredPosition3D = k >= 1f ? endValue
                    : new Vector3(s.x + (endValue.x - s.x) * k, s.y + (endValue.y - s.y) * k, s.z + (endValue.z - s.z) * k);
            }));
        }

        // Changes the alpha of the graphic's colour (Image, Text and the other Graphics).
        public static Tweener DOFade(this Graphic g, float endValue, float duration)
        {
            return DOTween.Add(new Tweener(g, duration, () =>
            {
                float s = g.color.a;
                return k =>
                {
                    Color c = g.color;
                    c.a = k >= 1f ? endValue : s + (endValue - s) * k;
                    g.color = c;
                };
            }));
        }

        // Reveals endValue over the text that was there, one more character of it at a time.
        public static Tweener DOText(this Text text, string endValue, float duration, bool richTextEnabled = true, ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null)
        {
            string end = endValue ?? "";
            return DOTween.Add(new Tweener(text, duration, () =>
            {
                string s = text.text ?? "";
                return k =>
                {
                    if (k >= 1f)
                    {
                        text.text = end;
                        return;
                    }
                    int n = Math.Min(end.Length, (int)(end.Length * k));
                    text.text = end.Substring(0, n) + (s.Length > n ? s.Substring(n) : "");
                };
            }));
        }
    }
}
