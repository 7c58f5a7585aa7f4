/*
 * Holds empty private methods that Unity animation events can call by name on this object; each
 * call does nothing.
 */
using UnityEngine;

public class AniOver : MonoBehaviour
{

    #region Upper Body

    private void AniGrenadeFireEnd() { }


    #endregion


    #region Lower Body

    private void AniEventCrouchEnd() { }

    #endregion

    private void AniEventFireBegin() { }

    private void AniEventFireEnd() { }

    private void AniEventRPGFireEnd() { }


    private void AniEventAimBegin() { }

    private void AniGrenadeFire() { }

    #region Lower Body

    private void AniEventCrouchBegin() { }

    #endregion

    private void AniEventReloadBegin() { }

    private void AniEventReloadEnd() { }

    private void AniEventRPGAimEnd() { }
}
