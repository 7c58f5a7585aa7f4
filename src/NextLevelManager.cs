/*
 * Refreshes the next-level board with nextLevelNum before levelNum is overwritten with it, so the
 * board shows the level about to become current.
 */
using UnityEngine;
using UnityEngine.UI;

public class NextLevelManager : MonoBehaviour {
    public void RefreshNextLeve()
    {
        transform.parent.parent.Find("nextLevelBoard").GetComponent<InfoBoardManager>().RefreshInfo((int)GlobalData.nextLevelNum);

        GlobalData.levelNum = GlobalData.nextLevelNum;
    }
}
