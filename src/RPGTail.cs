/*
 * Sets the object's active state, calling SetActive only when it differs.
 */
using UnityEngine;

public class RPGTail : MonoBehaviour
{
    public void SetActivity(bool _value)
    {
        if (!gameObject.activeSelf == _value)
        {
            gameObject.SetActive(_value);
        }
    }
}
