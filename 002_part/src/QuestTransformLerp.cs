/*
 * Animates a game object between two QuestTransform poses. Activate starts a coroutine that snaps
 * the child to the from pose and waits the start delay, or one frame when the delay is zero. It
 * then moves alpha toward one at speed per second, pauses for the wait time, and with reverse set
 * moves alpha back toward zero. The whole cycle repeats while loop is set, and every stage stops
 * once the child is destroyed.
 */
using System.Collections;

using UnityEngine;

public class QuestTransformLerp : QuestTransformBase {
    public bool loop;
    public bool reverse;
    public float speed;
    public float start;
    public float wait;
    public QuestTransform from;
    public QuestTransform to;

    public QuestTransformLerp(QuestXml.Transform transXml) {
        QuestXml.Lerp lerpXml = transXml.lerp;

        loop = lerpXml.loop;
        reverse = lerpXml.reverse;
        speed = lerpXml.speed;
        start = lerpXml.start;
        wait = lerpXml.wait;

        location = QuestManager.FindLocation(transXml.location);

        from = new QuestTransform(lerpXml.from);
        to = new QuestTransform(lerpXml.to);
    }

    public override void Activate(GameObject child, GameObject parent = null) {
        // An explicit parent takes precedence over the looked-up location.
        QuestManager.instance.StartCoroutine(ActivateLerp(child, parent ?? location));
    }

    /// <summary>
    /// Position, z angle and x/y scale all share the same alpha.
    /// </summary>
    private void LerpTransform(Transform trans, float alpha) {
        trans.localPosition = Vector3.Lerp(from.position, to.position, alpha);
        trans.localRotation = Quaternion.Euler(new Vector3(0f, 0f, Mathf.Lerp(from.angle, to.angle, alpha)));
        trans.localScale = new Vector3(Mathf.Lerp(from.scale.x, to.scale.x, alpha), Mathf.Lerp(from.scale.y, to.scale.y, alpha), 0f);
    }

    private IEnumerator ActivateLerp(GameObject child, GameObject parent) {
        from.Activate(child, parent);

        if(start == 0f) {
            yield return new WaitForEndOfFrame();
        } else {
            yield return new WaitForSeconds(start);
        }

        Transform trans = child.transform;

        do {
            float alpha = 0f;

            // Unity's null check turns true once the object is destroyed, which ends the
            // animation.
            while(trans != null) {
                // For example, with speed 0.5 the forward pass takes about two seconds.
                alpha += Time.deltaTime * speed;

                if(alpha >= 1f) {
                    if(reverse) {
                        // Reflects the overshoot back below one, so 1.1 becomes 0.9 and the
                        // reverse pass starts from there.
                        alpha = 1f + (1f - alpha);
                    } else {
                        alpha = 1f;
                    }

                    LerpTransform(trans, alpha);

                    break;
                } else {
                    LerpTransform(trans, alpha);

                    yield return new WaitForEndOfFrame();
                }
            }

            if(wait != 0f) {
                yield return new WaitForSeconds(wait);
            }

            if(reverse) {
                yield return new WaitForEndOfFrame();
                while(trans != null) {
                    alpha -= Time.deltaTime * speed;

                    if(alpha <= 0f) {
                        if(loop) {
                            // Reflects the undershoot back above zero, so -0.05 becomes 0.05. The
                            // next loop pass still restarts alpha at zero.
                            alpha = -alpha;
                        } else {
                            alpha = 0f;
                        }

                        LerpTransform(trans, alpha);

                        break;
                    } else {
                        LerpTransform(trans, alpha);

                        yield return new WaitForEndOfFrame();
                    }
                }
            }

            yield return new WaitForEndOfFrame();
        } while(loop && trans != null);
    }
}
