/*
 * Maps a 1-based stage and sub-mission number to localized sub-mission text, and to card-reward
 * text and a card frame. Sub-mission string ids sit in a fixed 28-by-3 table that the constructor
 * fills once. The reward lookups use a different scheme: each call builds a small dictionary keyed
 * by stage * 10 + missionNum, so only five stage/mission pairs carry a card. Callers test for an
 * empty returned string to learn that a slot has nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class SubMissionStrMgr
{
    /// <summary>
    /// Reward keys take the form stage * 10 + missionNum: 33 is stage 3 mission 3, 62 is stage 6
    /// mission 2, 93 is stage 9 mission 3, 123 is stage 12 mission 3 and 152 is stage 15 mission 2.
    /// While missionNum stays within 1 to 3, no two pairs share a key.
    /// </summary>
    public const int STAGEMISSIONKEY1 = 33;
    public const int STAGEMISSIONKEY2 = 62;
    public const int STAGEMISSIONKEY3 = 93;
    public const int STAGEMISSIONKEY4 = 123;
    public const int STAGEMISSIONKEY5 = 152;

    /// <summary>
    /// {각 스테이지의 서브미션 로컬키}
    /// [각 행이 하나의 스테이지, 각 열이 1~3의 서브미션 ]
    /// </summary>
    private int[,] submissionTable;


    public SubMissionStrMgr()
    {
        // Row is stage - 1 and column is mission - 1; each cell holds a LOCAL_FILE string id. Rows
        // whose third cell is NONE, such as row 4 for stage 5, have only two sub-missions.
        submissionTable = new int[28, 3] {
                    {(int)LOCAL_FILE.SMS_US1, (int)LOCAL_FILE.SMS_US2, (int)LOCAL_FILE.SMS_US3},
                    {(int)LOCAL_FILE.SMS_US1, (int)LOCAL_FILE.SMS_US2, (int)LOCAL_FILE.SMS_US4},
                    {(int)LOCAL_FILE.SMS_US5, (int)LOCAL_FILE.SMS_US1, (int)LOCAL_FILE.SMS_US6},
                    {(int)LOCAL_FILE.SMS_US4, (int)LOCAL_FILE.SMS_US1, (int)LOCAL_FILE.SMS_US5},
                    {(int)LOCAL_FILE.SMS_US7, (int)LOCAL_FILE.SMS_US1, (int)LOCAL_FILE.NONE},
                    {(int)LOCAL_FILE.SMS_US8, (int)LOCAL_FILE.SMS_US9, (int)LOCAL_FILE.NONE},
                    {(int)LOCAL_FILE.SMS_US8, (int)LOCAL_FILE.SMS_US10, (int)LOCAL_FILE.NONE},
                    {(int)LOCAL_FILE.SMS_US10, (int)LOCAL_FILE.SMS_US11, (int)LOCAL_FILE.SMS_US2},
                    {(int)LOCAL_FILE.SMS_US10, (int)LOCAL_FILE.SMS_US13, (int)LOCAL_FILE.SMS_US2},
                    {(int)LOCAL_FILE.SMS_US14, (int)LOCAL_FILE.SMS_US15, (int)LOCAL_FILE.SMS_US11},
                    {(int)LOCAL_FILE.SMS_US16, (int)LOCAL_FILE.SMS_US17, (int)LOCAL_FILE.SMS_US7},
                    {(int)LOCAL_FILE.SMS_US18, (int)LOCAL_FILE.SMS_US20, (int)LOCAL_FILE.SMS_US19},
                    {(int)LOCAL_FILE.SMS_US16, (int)LOCAL_FILE.SMS_US21, (int)LOCAL_FILE.SMS_US22},
                    {(int)LOCAL_FILE.SMS_US18, (int)LOCAL_FILE.SMS_US23, (int)LOCAL_FILE.NONE},
                    {(int)LOCAL_FILE.SMS_US10, (int)LOCAL_FILE.SMS_US24, (int)LOCAL_FILE.NONE},
                    {(int)LOCAL_FILE.SMS_US16, (int)LOCAL_FILE.SMS_US25, (int)LOCAL_FILE.NONE},
                    {(int)LOCAL_FILE.SMS_US18, (int)LOCAL_FILE.SMS_US26, (int)LOCAL_FILE.NONE},
                    {(int)LOCAL_FILE.SMS_US18, (int)LOCAL_FILE.SMS_US16, (int)LOCAL_FILE.SMS_US21},
                    {(int)LOCAL_FILE.SMS_US18, (int)LOCAL_FILE.SMS_US16, (int)LOCAL_FILE.SMS_US27},
                    {(int)LOCAL_FILE.SMS_US18, (int)LOCAL_FILE.SMS_US16, (int)LOCAL_FILE.SMS_US25},
                    {(int)LOCAL_FILE.SMS_US2, (int)LOCAL_FILE.SMS_US16, (int)LOCAL_FILE.SMS_US6},
                    {(int)LOCAL_FILE.SMS_US2, (int)LOCAL_FILE.SMS_US16, (int)LOCAL_FILE.SMS_US18},
                    {(int)LOCAL_FILE.SMS_US2, (int)LOCAL_FILE.SMS_US18, (int)LOCAL_FILE.SMS_US6},
                    {(int)LOCAL_FILE.SMS_US2, (int)LOCAL_FILE.SMS_US16, (int)LOCAL_FILE.SMS_US18},
                    {(int)LOCAL_FILE.SMS_US2, (int)LOCAL_FILE.SMS_US18, (int)LOCAL_FILE.SMS_US6},
                    {(int)LOCAL_FILE.SMS_US2, (int)LOCAL_FILE.SMS_US18, (int)LOCAL_FILE.SMS_US6},
                    {(int)LOCAL_FILE.SMS_US2, (int)LOCAL_FILE.SMS_US18, (int)LOCAL_FILE.SMS_US23},
                    {(int)LOCAL_FILE.SMS_US2, (int)LOCAL_FILE.SMS_US18, (int)LOCAL_FILE.SMS_US22} };
    }

    ~SubMissionStrMgr()
    {
        submissionTable = null;
    }

    /// <summary>
    /// Turns both numbers into 0-based indices and clamps them below at 0, so stage 0 reads the
    /// same row as stage 1. Indices past the table skip the lookup and return the fixed
    /// out-of-range text instead of throwing. A cell holding 0 gives an empty string with no
    /// localized lookup.
    /// </summary>
    public string GetSubMissionString(int stage, int missionNum)
    {
        stage -= 1;
        if (stage < 0)
            stage = 0;

        missionNum -= 1;
        if (missionNum < 0)
            missionNum = 0;

        if (stage < 28 && missionNum < 3)
        {
            LocalizedStringData _lang = GameContext.GetInstance.localizedStringData;
            int _id = submissionTable[stage, missionNum];
            if (_id == 0)
                return string.Empty;

            return _lang.GetString(_id);
        }

        return "argu over";
    }

    /// <summary>
    /// The LOCAL_FILE string id of a sub-mission (1-based stage and mission); NONE (0) for none.
    /// </summary>
    public int GetSubMissionID(int stage, int missionNum)
    {
        // Unlike GetSubMissionString, this does no clamping or range check. Stage must be 1 to 28
        // and missionNum 1 to 3, or the array access throws IndexOutOfRangeException.
        return submissionTable[stage - 1, missionNum - 1];
    }

    /// <summary>
    /// 등록된 미션키의 값을 반환한다
    /// </summary>
    public static List<int> GetmissionKeyList()
    {
        // Each call builds a new list in key order 1 to 5, so callers can change it without
        // affecting later calls.
        List<int> _missionResult = new List<int>(5);
        _missionResult.Add(STAGEMISSIONKEY1);
        _missionResult.Add(STAGEMISSIONKEY2);
        _missionResult.Add(STAGEMISSIONKEY3);
        _missionResult.Add(STAGEMISSIONKEY4);
        _missionResult.Add(STAGEMISSIONKEY5);

        return _missionResult; 
    }

    /// <summary>
    /// 서브미션 클리어 시 획득할 수 있는 카드 보상 설명 문자열
    /// </summary>
    public string GetRewardCardString(int stage, int missionNum)
    {
        LocalizedStringData _lang = GameContext.GetInstance.localizedStringData;

        Dictionary<int, string> _missionRewardTable = new Dictionary<int, string>(5);

        _missionRewardTable.Add(STAGEMISSIONKEY1, "Core Shield +100");
        _missionRewardTable.Add(STAGEMISSIONKEY2, "Ether Count +1");
        _missionRewardTable.Add(STAGEMISSIONKEY3, "Cost Down -3%");
        _missionRewardTable.Add(STAGEMISSIONKEY4, "PowerUp 3%");
        _missionRewardTable.Add(STAGEMISSIONKEY5, "Cost Down -3%");

        // Example: stage 9 with mission 3 gives key 93, which is STAGEMISSIONKEY3, so the text is
        // the cost-down reward. Any pair outside the five keys returns an empty string, and
        // callers treat that as no card.
        int _key = stage * 10 + missionNum;

        
        if (_missionRewardTable.ContainsKey(_key))
            return _missionRewardTable[_key];
        
        return string.Empty;
    }

    public int GetRewardCardFrame(int stage, int missionNum)
    {
        // Frame numbers of the reward card clip, keyed the same way as in GetRewardCardString so
        // that both methods agree on which pairs have a card.
        Dictionary<int, int> _frameTable = new Dictionary<int, int>(5);

        _frameTable.Add(STAGEMISSIONKEY1, 9);  //코어쉴드(HP)
        _frameTable.Add(STAGEMISSIONKEY2, 2); // 이더 수
        _frameTable.Add(STAGEMISSIONKEY3, 1);
        _frameTable.Add(STAGEMISSIONKEY4, 6);
        _frameTable.Add(STAGEMISSIONKEY5, 7);

        int _key = stage * 10 + missionNum;


        if (_frameTable.ContainsKey(_key))
            return _frameTable[_key];
        
        // Frame used for any pair that has no card reward.
        return 11;
    }
}
