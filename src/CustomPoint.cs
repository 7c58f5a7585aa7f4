/*
 * Keeps at most one instance of a prefab as a child of this point, replacing it when a different
 * prefab is attached.
 */
using UnityEngine;

public class CustomPoint : MonoBehaviour {

    private GameObject m_Prefab;
    private GameObject m_Child;

    public GameObject  Attach(GameObject prefab)
    {
        //检查是否符合条件
        if (this.m_Prefab != prefab)
        {
            this.m_Prefab = prefab;
            if (this.m_Child != null)
            {
                GameObject.Destroy(this.m_Child);
            }

            if (this.m_Prefab != null)
            {
                Transform t = this.transform;
                //实例化出prefab
                this.m_Child = (GameObject)GameObject.Instantiate(this.m_Prefab, t.position, t.rotation);
                //方便对子物件的引用
                Transform tf = this.m_Child.transform;

                // Resetting local values aligns the child exactly with this point and gives it
                // unit scale relative to it.
                tf.parent = t;
                tf.localPosition = Vector3.zero;
                tf.localRotation = Quaternion.identity;
                tf.localScale = Vector3.one;
            }
        }
        //返回子物件
        return m_Child;
    }

    public CustomPoint()
    {
    }
}
