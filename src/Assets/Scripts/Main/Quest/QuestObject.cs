/*
 * Holds one serializable quest slot: its quest ID, progress count, target animal, next refresh
 * time and slot index. SetNextQuest rerolls the slot by choosing a random placed animal from
 * ZooGroup and a random quest ID from QuestTable that differs from the other two slots held by
 * PlayerDataSystem. It then clears progress and schedules the next refresh twelve hours ahead on
 * UnbiasedTime.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


[Serializable]
public class QuestObject
{
    public int ID;
    public int Now;
    public int AnimalID = 1000001;
    /// <summary>
    /// new DateTime() is DateTime.MinValue, so a fresh slot's refresh time is already in the past.
    /// </summary>
    public DateTime NextQuestTime = new DateTime();
    public int Index;
    public bool IsNew = true;
    public QuestObject(int id, int index)
    {
        ID = id;
        Now = 0;
        AnimalID = 1000001;
        NextQuestTime = new DateTime();
        Index = index;
    }

    public void SetNextQuest()
    {
        SetAnimalID();
        RandomID();
        Now = 0;
        IsNew = true;
        NextQuestTime = UnbiasedTime.Instance.Now().AddHours(12);
    }

    void RandomID()
    {
        List<int> listID = SingletonTable<QuestTable, QuestData>.Instance.ListID;
        ID = listID[UnityEngine.Random.Range(0, listID.Count)];
        int otherOneValue = 0;
        int otherTwoValue = 0;
        // Index 1 to 3 names this slot; any other value leaves both comparison IDs at 0.
        switch (Index)
        {
            case 1:
                otherOneValue = Singleton<PlayerDataSystem>.Instance.QuestObject2.ID;
                otherTwoValue = Singleton<PlayerDataSystem>.Instance.QuestObject3.ID;
                break;
            case 2:
                otherOneValue = Singleton<PlayerDataSystem>.Instance.QuestObject1.ID;
                otherTwoValue = Singleton<PlayerDataSystem>.Instance.QuestObject3.ID;
                break;
            case 3:
                otherOneValue = Singleton<PlayerDataSystem>.Instance.QuestObject1.ID;
                otherTwoValue = Singleton<PlayerDataSystem>.Instance.QuestObject2.ID;
                break;
        }

        while (ID == otherOneValue || ID == otherTwoValue)
        {
            ID = listID[UnityEngine.Random.Range(0, listID.Count)];
        }
    }

    void SetAnimalID()
    {
        List<int> listAnimalID = new List<int>();
        var zooGroup = SingletonMono<ZooGroup>.Instance;
        for (int i = 0; i < zooGroup.AnimalObjects.Length; i++)
        {
            if (zooGroup.AnimalObjects[i] != null)
                listAnimalID.Add(zooGroup.AnimalObjects[i].ID);
        }
        // With no animals placed, the target falls back to 1000001, the same value the constructor
        // uses.
        if (listAnimalID.Count > 0)
            AnimalID = listAnimalID[UnityEngine.Random.Range(0, listAnimalID.Count)];
        else
            AnimalID = 1000001;
    }
}
