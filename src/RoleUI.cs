/*
 * While enabled, answers the back event on its own transform by broadcasting EXITEQUIPMODEL and
 * returning through MainFunc.back.
 */
using UnityEngine;


public class RoleUI : MonoBehaviour
{

    void OnEnable()
    {
	    vp_TargetEvent.Register (transform, EventName.MAINMENUBACK, OnBackMain);
    }
	void OnDisable ()
	{
		vp_TargetEvent.Unregister (transform, EventName.MAINMENUBACK, OnBackMain);
	}

    void OnBackMain()
    {
        vp_GlobalEvent.Send(EventName.EXITEQUIPMODEL);
        MainFunc.back();
    }
}
