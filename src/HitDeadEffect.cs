/*
 * Plays the "KillOne" sound through this object's AudioSource on every ENEMYDEAD_SHOW2 event,
 * ignoring the event's arguments.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class HitDeadEffect : MonoBehaviour
{
    private void Awake()
    {
        vp_GlobalEvent<EnemyModel, int, int>.Register(EventName.ENEMYDEAD_SHOW2, PlayAudio);
    }
    private void PlayAudio(EnemyModel model, int head, int count)
    {
        AudioMusicManager.PlayEffectByID("KillOne", GetComponent<AudioSource>());
	}
    private void OnDestroy()
    {
        vp_GlobalEvent<EnemyModel, int, int>.Unregister(EventName.ENEMYDEAD_SHOW2, PlayAudio);
    }
}
