/*
 * On ENEMYHITPLAYER, lights one of five hit indicators according to which side of the camera's
 * view the enemy stands on. The indicators and the camera are found by name in Start.
 */
using UnityEngine;

public class PlayerHitTips : MonoBehaviour {

	private Transform cameraTrans ;

    private PlayerHitEffect leftOneEffect;
    private PlayerHitEffect leftTwoEffect;
    private PlayerHitEffect middleEffect;
    private PlayerHitEffect rightOneEffect;
    private PlayerHitEffect rightTwoEffect;


	// Use this for initialization
	void Start () {

        vp_GlobalEvent<GameObject>.Register(EventName.ENEMYHITPLAYER, this.EnemyHitPlayerEvent);

        this.cameraTrans = GameObject.Find("Main Camera").transform;

        this.leftOneEffect = GameObject.Find("leftOneTips").GetComponent<PlayerHitEffect>() ;
        this.leftTwoEffect = GameObject.Find("leftTwoTips").GetComponent<PlayerHitEffect>() ;
        this.middleEffect = GameObject.Find("middleTips").GetComponent<PlayerHitEffect>() ;
        this.rightOneEffect = GameObject.Find("rightOneTips").GetComponent<PlayerHitEffect>() ;
        this.rightTwoEffect = GameObject.Find("rightTwoTips").GetComponent<PlayerHitEffect>() ;

	}

    protected virtual void OnDestroy()
    {
        vp_GlobalEvent<GameObject>.Unregister(EventName.ENEMYHITPLAYER, this.EnemyHitPlayerEvent);
    }

    private void EnemyHitPlayerEvent(GameObject enemy)
    {
        Ray ray = new Ray(cameraTrans.position, cameraTrans.forward);
        // cameraForward is the reverse of the view direction and direction points from the enemy
        // to the camera, so their cross product's y grows with how far to the side the enemy is.
        Vector3 cameraForward = (cameraTrans.position - ray.GetPoint(200)).normalized;
		Vector3 direction = (cameraTrans.position - enemy.transform.position).normalized;

        // Example: with the camera facing +z and the enemy straight to its -x side, the vectors
        // are (0,0,-1) and (1,0,0), giving y = -1 and leftTwoEffect. An enemy straight ahead or
        // straight behind gives y = 0 and middleEffect.
        Vector3 dir = Vector3.Cross(cameraForward, direction);

        if (dir.y < -0.7)
        {
            this.leftTwoEffect.showHitEffect();
        }
        else if (dir.y < -0.3)
        {
            this.leftOneEffect.showHitEffect();
        }
        else if(dir.y < 0.3)
        {
            this.middleEffect.showHitEffect();
        }
        else if(dir.y < 0.7)
        {
            this.rightOneEffect.showHitEffect();
        }
        else
        {
            this.rightTwoEffect.showHitEffect();
        }
    }
}
