using UnityEngine;

public class GameStart : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        // The guide manager is created at startup, before other scripts ask for it.
        GuideManager.Instance();
    }
}
