/*
 * Holds one static counter shared across the whole process; it can be added to, overwritten and
 * read, and starts at zero.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;


public class LuckBagManager{

    private static int m_number = 0;

    static public void AddNumber(int number)
    {
        m_number += number;
    }

    static public void setNumber(int number)
    {
        m_number = number;
    }

    static public int getNumber()
    {
        return m_number;
    }
}
