/*
 * Describes one achievement by id, type and threshold, and latches it: CheckAchievement returns
 * true only on the first call whose value is at least the threshold, and false on every later
 * call.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;

[Serializable]
public class BasicAchievement
{
    public bool achieved;
    public int valueToAchieve;
    public AchievementType type;
    public string id;
    public BasicAchievement(string newId, AchievementType newType, int newValue)
    {
        achieved = false;
        type = newType;
        valueToAchieve = newValue;
        id = newId;
    }

    public bool CheckAchievement(int valueToCheck)
    {
        if (!achieved)
        {
            if (valueToCheck >= valueToAchieve)
            {
                achieved = true;
                return true;
            }
            return false;
        }
        return false;
    }
}
